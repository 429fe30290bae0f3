/*
 * Converts a configured target group into the actual group, as seen from the acting unit's side.
 */
namespace SydaVan.Core
{
    public class GameFunction
    {
        // 设置阵营转换
        public static GroupType ConverGroup(GroupType unitGroup, GroupType affectGroup)
        {
            // Only enemy-team units flip the result. Affecting SelfTeam becomes EnemyTeam and the
            // reverse, so self and enemy stay relative to the unit. Other flags are kept.
            if (unitGroup == GroupType.EnemyTeam)
            {
                // Both flags together already cover both teams, so they stay as they are.
                if ((affectGroup & GroupType.EnemyTeam) != 0 && (affectGroup & GroupType.SelfTeam) == 0)
                {
                    affectGroup &= ~GroupType.EnemyTeam;
                    affectGroup |= GroupType.SelfTeam;
                }
                else if ((affectGroup & GroupType.SelfTeam) != 0 && (affectGroup & GroupType.EnemyTeam) == 0)
                {
                    affectGroup &= ~GroupType.SelfTeam;
                    affectGroup |= GroupType.EnemyTeam;
                }
            }
            return affectGroup;
        }
    }
}
