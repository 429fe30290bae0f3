/*
 * Shared tuning values held in static fields. They are not readonly and can be changed at run
 * time.
 */
using UnityEngine;
namespace SydaVan.Core
{
    public class GameConstant
    {
        public static float ATTACK_MAX_ANGEL_OFFSET = 10; // 最大的拉角度的
        public static float ANGEL_SPEED = 100; // 开始制动最小距离
        public static int ONCE_KILL_POWER_NUM = 1;
        public static float JUMP_MOVE_SPEED = 5;  // 手动弹弹弓飞过去的初速度 大于这个值可一穿透弹弓，会越来越慢
    }
}
