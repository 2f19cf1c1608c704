/*
 * Read-side shape of a brigade: id, name, brigadier and employees, with each user already mapped
 * to DorsanexUserModel.
 */
using System.Collections.Generic;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class BrigadeBaseViewModel : IIdContainer, IBrigadeModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
    public DorsanexUserModel Brigadier { get; set; }
    public IEnumerable<DorsanexUserModel> Employees { get; set; } = [];
  }
}
