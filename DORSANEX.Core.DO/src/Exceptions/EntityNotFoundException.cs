/*
 * Not-found exception for an entity type T, with a message naming the type and the numeric or Guid
 * key.
 */
using System;
using DORSANEX.Core.Exceptions;
using Lanlafen.Orm;

namespace DORSANEX.Core.DO.Exceptions
{
	public class EntityNotFoundException<T> : BusinessObjectNotFoundException
		where T : IEntity
	{
		/// <summary>
		/// For T named Order and id 42 the message reads: Entity of type 'Order' with key '42' not
		/// found.
		/// </summary>
		public EntityNotFoundException(long id) : this($"Entity of type '{typeof(T).Name}' with key '{id}' not found") {}

		public EntityNotFoundException(Guid identifier) : this($"Entity of type '{typeof(T).Name}' with key '{identifier}' not found") {}

		public EntityNotFoundException(string message) : base(message) { }
	}
}
