/// <summary>
/// Implicit values 0 to 2; the order matters if the values are stored.
/// </summary>
public enum StateType
{
    ///点击空白处界面也会跳转到其他界面的界面
    OptionOpen,

    ///点击界面
    BuildOptionBox,

    ///点击改变图片
    ButtonClick
}
