/// <summary>
/// Adds no fields to ToS_BASE; its public parameterless constructor has an empty body.
/// </summary>
public class ToS_MESSAGE_LIST : ToS_BASE
{
    public ToS_MESSAGE_LIST()
    {
    }
}
