/// <summary>
/// Ends the current battle through the battle controller singleton when clicked.
/// </summary>
public class BattleBack : LGClass
{

    void Start()
    {

    }
    void OnClick()
    {
        BattleGameController.GetInstance().BattleEnd();
    }
}
