/*
 * Marks a repository command and exposes the DTO type it targets.
 */
using System;

namespace DORSANEX.Core.Repository.Commands;


public interface IRepositoryCommand
{
    Type DtoType { get; }
}
