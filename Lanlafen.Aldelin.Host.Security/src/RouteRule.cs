/*
 * Named access predicates over a RouteSubject, where a null subject means nobody is signed in;
 * each factory pairs its check with an Id text such as "has any:a,b".
 */
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.Security
{

  public class RouteRule
  {
    internal readonly string Id;
    private readonly Func<RouteSubject,bool> rule;

    /// <summary>
    /// Any one of the pids is enough; no pids, or no subject, gives false.
    /// </summary>
    public static RouteRule Has(params string[] pids) => new(
      user => user !=null && pids.Any(pid=>user.Has(pid)), 
      $"has any:{string.Join(",", pids)}");

    public static RouteRule HasNo(string pid) => new(
      user => user !=null && !user.Has(pid), 
      $"no:{pid}");

    /// <summary>
    /// Each read of these properties builds a new instance.
    /// </summary>
    public static RouteRule Allways => new(
      _ => true,
       "allways"
      );
    public static RouteRule Authorized => new(
      user => user != null,
      "authorized"
    );
    public static RouteRule NotAuthorized => new(
      user => user == null,
      "notAuthorized"
    );
    /// <summary>
    /// A Where rule gets a new Guid as its Id, so two Where rules never share one.
    /// </summary>
    public static RouteRule Where(Func<RouteSubject, bool> rule) => new(rule, Guid.NewGuid().ToString());

    internal bool Check(RouteSubject subject) => rule.Invoke(subject);
    
    private RouteRule(Func<RouteSubject, bool> rule, string id)
    {
      Id = id;
      this.rule = rule;
    }
  }
}
