/// <summary>
/// Bag tab sent as "tab" with OP_BAG_INFO: 1 equipment, 2 props.
/// </summary>
public enum ItemType
{
    Equipment = 1,
    Props = 2,
}
