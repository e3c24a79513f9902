/// <summary>
/// Parameterless delegate returning an IJsonWrapper; its target decides which implementation.
/// </summary>
public delegate IJsonWrapper WrapperFactory();
