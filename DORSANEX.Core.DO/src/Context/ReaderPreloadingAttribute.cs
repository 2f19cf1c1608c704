/*
 * Attribute for a class or method carrying a single reader preloading policy; it is inherited by
 * subclasses and can be applied only once per target.
 */
using System;
using Lanlafen.Orm.Configuration;

namespace DORSANEX.Core.DO.Context;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public sealed class ReaderPreloadingAttribute : Attribute
{
	public ReaderPreloadingPolicy Policy { get; }

	public ReaderPreloadingAttribute(ReaderPreloadingPolicy policy)
	{
		this.Policy = policy;
	}
}
