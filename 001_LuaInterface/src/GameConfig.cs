//
//游戏配置常量
//
public class GameConfig
{


}
