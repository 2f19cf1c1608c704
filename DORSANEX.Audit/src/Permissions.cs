/*
 * Holds the permission identifiers that the audit controllers demand for appending events, viewing
 * events and managing cleaning.
 */
namespace DORSANEX.Audit;
/// <summary>
/// Полномочения сервиса
/// </summary>
public static class Permissions
{
    public const string AppendEvents = "8AE83FA7-0557-4113-BCFF-D0BB7969801F";
    public const string ViewEvents = "4F5C7DFA-9385-42FA-BA0B-02AEB8CFB346";
    public const string ManageCleaning = "F0437ED1-F3B2-4C13-9A6B-1E9DB51BC2F6";
}
