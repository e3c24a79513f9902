/// <summary>
/// Answer of the dialog: true for the confirm button.
/// </summary>
public delegate void FriendWindowSeletDelegate(bool bselect);
