/// <summary>
/// Three ticket grades, numbered 0, 1 and 2 implicitly in declaration order.
/// </summary>
public enum TICKET_TYPE
{
    Cu,
    Ag,
    Au
}
