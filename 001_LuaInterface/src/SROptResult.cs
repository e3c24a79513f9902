/// <summary>
/// Server "ret" code of a chat operation.
/// </summary>
public enum SROptResult
{
    SEROPT_SUCCESS = 0,
}
