/*
 * Gives the two evaluation kinds fixed numeric values, zero and one.
 */
namespace License 
{
  internal enum EvaluationType
  {
    Trial_Days = 0,
    Runtime_Minutes = 1,
  }
}
