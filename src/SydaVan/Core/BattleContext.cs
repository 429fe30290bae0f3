/*
 * Holds the battle's two team lists and answers spatial queries over them. Units enter through
 * AddUnitEntity and leave through RemoveUnitEntity, which sort them by mGroupType into the self or
 * enemy list; each removal also checks for a win or loss and raises OnGameOver at most once. The
 * Find methods and GetUnitsByCircleRange read those same lists and pick a side relative to a given
 * unit's or attacker's group. All distances come from Vector2.Distance, so only x and y count.
 * Awake publishes the context through the static Instance, and OnDestroy clears it.
 */
using ET;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 战斗上下文
    /// </summary>
    public class BattleContext : Entity
    {
        /// <summary>
        /// 玩家的数据
        /// </summary>
        public UnitEntity mSelfUnit;

        /// <summary>
        /// 单位根节点
        /// </summary>
        public GameObject mBattleRoot;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy. The last context to wake is the one stored, and
        /// destroying any context sets this to null.
        /// </summary>
        public static BattleContext Instance { get; private set; }

        /// <summary>
        /// 自己的队伍
        /// </summary>
        public List<UnitEntity> mSelfTeamList { get; set; } = new List<UnitEntity>();

        /// <summary>
        /// 敌人的队伍
        /// </summary>
        public List<UnitEntity> mEnemyTeamList { get; set; } = new List<UnitEntity>();

        /// <summary>
        /// 是否运行中
        /// </summary>
        public bool mIsRunning { get; set; } = true;

        /// <summary>
        /// AI开启
        /// </summary>
        public bool mIsAIEnable { get; set; } = true;

        /// <summary>
        /// 游戏结束回调
        /// </summary>
        public event Action<bool> OnGameOver;
        /// <summary>
        /// Latches the first win or loss so OnGameOver fires at most once. Being private and only
        /// ever set to true here, it stays true for the life of this context.
        /// </summary>
        private bool mIsGameOver = false;

        public override void Awake(object initData = null)
        {
            Instance = this;
        }
        public override void OnDestroy()
        {
            Instance = null;
        }
        public override void Update(float dt)
        {
            base.Update(dt);
        }

        /// <summary>
        /// 添加角色
        /// </summary>
        /// <param name="unitEntity"></param>
        public void AddUnitEntity(UnitEntity unitEntity)
        {
            // A unit whose group is neither SelfTeam nor EnemyTeam matches no case and is not
            // stored. Adding the same unit twice stores it twice.
            var type = unitEntity.mGroupType;
            switch (type)
            {
                case GroupType.SelfTeam:
                    mSelfTeamList.Add(unitEntity);
                    break;
                case GroupType.EnemyTeam:
                    mEnemyTeamList.Add(unitEntity);
                    break;
            }
        }

        /// <summary>
        /// 移除角色
        /// </summary>
        /// <param name="unitEntity"></param>
        public void RemoveUnitEntity(UnitEntity unitEntity)
        {
            // Remove drops only the first matching entry. A unit missing from its list changes
            // nothing, yet the game-over check below still runs.
            var type = unitEntity.mGroupType;
            switch (type)
            {
                case GroupType.SelfTeam:
                    mSelfTeamList.Remove(unitEntity);
                    break;
                case GroupType.EnemyTeam:
                    mEnemyTeamList.Remove(unitEntity);
                    break;
            }
            // After the game has ended, later removals still update the lists but return here.
            // Otherwise the self team is tested first, so a removal that leaves both lists empty
            // counts as a loss.
            if (mIsGameOver)
            {
                return;
            }
            //死亡判定
            if (mSelfTeamList.Count == 0)
            {
                Log.Debug("失败");
                // mIsRunning is cleared before the callback, so handlers already see the battle as
                // stopped.
                mIsRunning = false;
                mIsGameOver = true;
                OnGameOver?.Invoke(false);
            }
            else if (mEnemyTeamList.Count == 0)
            {
                // Example: the self list holds 2 units and the last enemy is removed; the self
                // check fails, this branch runs and OnGameOver receives true.
                Log.Debug("胜利");
                mIsRunning = false;
                mIsGameOver = true;
                OnGameOver?.Invoke(true);
            }
        }

        /// <summary>
        /// 查找指定队伍中的距离目标（如果多个相同则选第一个）
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private UnitEntity FindNearTarget(List<UnitEntity> list,
            Vector3 centerPosition, float range = float.MaxValue)
        {
            // Returns the unit in list closest to centerPosition, or null if the list is empty or
            // nothing lies within range. A negative range means no limit, and a unit exactly at
            // range still counts.
            if (range < 0)
            {
                range = float.MaxValue;
            }
            UnitEntity nearTarget = null;
            float near = float.MaxValue;
            foreach (var item in list)
            {
                // Vector2.Distance converts both Vector3 values to Vector2, dropping z, so only x
                // and y matter.
                var distance = Vector2.Distance(centerPosition, item.mPosition);
                if (distance > range)
                {
                    continue;
                }

                // Strict less-than keeps the earliest unit on ties. Example: units at distances 2,
                // 1 and 1 in list order give the second one.
                if (distance < near)
                {
                    near = distance;
                    nearTarget = item;
                }
            }

            return nearTarget;
        }
        /// <summary>
        /// 查找最近的敌人
        /// </summary>
        /// <param name="unitEntity"></param>
        /// <returns></returns>
        private UnitEntity FindNearEnemy(UnitEntity unitEntity, float maxDistance = float.MaxValue)
        {
            // A non-positive limit yields no enemy at all, whereas FindNearFriend falls back to
            // the caller in that case.
            if (maxDistance <= 0)
            {
                return null;
            }
            // Opponents are the list opposite the caller's side; a caller not in SelfTeam is
            // treated as the enemy side, so mSelfTeamList is searched.
            var enemyList = unitEntity.mGroupType == GroupType.SelfTeam ? mEnemyTeamList : mSelfTeamList;
            return FindNearTarget(enemyList, unitEntity.mPosition, maxDistance);
        }

        /// <summary>
        /// 查找最近的友方单位
        /// </summary>
        /// <param name="unitEntity"></param>
        /// <param name="maxDistance">友方单位最大距离</param>
        /// <returns>默认奶自己</returns>
        private UnitEntity FindNearFriend(UnitEntity unitEntity, float maxDistance = float.MaxValue)
        {
            // With a non-positive limit the caller itself is returned. Otherwise the caller's own
            // list is searched, so if the caller is in it, it sits at distance 0 and is returned
            // unless an earlier unit shares its exact x-y position.
            if (maxDistance <= 0)
            {
                return unitEntity;
            }
            var friendList = unitEntity.mGroupType == GroupType.SelfTeam ? mSelfTeamList : mEnemyTeamList;
            return FindNearTarget(friendList, unitEntity.mPosition, maxDistance);
        }

        /// <summary>
        /// 查找最近的单位
        /// </summary>
        /// <param name="unitEntity"></param>
        /// <param name="groupType"></param>
        /// <param name="maxDistance"></param>
        /// <returns></returns>
        public UnitEntity FindNearUnit(UnitEntity unitEntity, GroupType groupType, float maxDistance = float.MaxValue)
        {
            // groupType is read relative to the caller: SelfTeam means its allies, EnemyTeam its
            // opponents, and any other value searches both lists. A negative limit becomes
            // unlimited here, but 0 reaches the helpers unchanged and yields the caller for allies
            // and null for opponents.
            if (maxDistance < 0)
            {
                maxDistance = float.MaxValue;
            }
            if (groupType == GroupType.SelfTeam)
            {
                return FindNearFriend(unitEntity, maxDistance);
            }
            else if (groupType == GroupType.EnemyTeam)
            {
                return FindNearEnemy(unitEntity, maxDistance);
            }
            // Concat plus ToList builds a fresh combined list on each call, with self-team units
            // first, so they win ties.
            var unitList = mSelfTeamList.Concat(mEnemyTeamList).ToList();
            return FindNearTarget(unitList, unitEntity.mPosition, maxDistance);
        }

        /// <summary>
        /// 获取目标单位（伤害范围）
        /// </summary>
        /// <param name="damageRangeConfig">伤害类型</param>
        /// <param name="targetUnit">指定单位</param>
        /// <param name="centerPoint">指定中心点</param>
        /// <param name="affectGroupType">可影响的类型</param>
        /// <param name="attackerGroupType">攻击者的阵营</param>
        /// <returns></returns>
        public List<UnitEntity> GetTargetUnits(DamageRangeConfig damageRangeConfig, UnitEntity targetUnit, Vector3 centerPoint, GroupType affectGroupType, GroupType attackerGroupType)
        {
            // Single yields only targetUnit, or an empty list when it is null. Circle uses the
            // ring from mMinRange to mMaxRange around centerPoint, with affectGroupType read
            // relative to attackerGroupType.
            var unitList = new List<UnitEntity>();
            switch (damageRangeConfig.mDamageRangeType)
            {
                case DamageRangeType.Single:
                    {
                        if (targetUnit != null)
                        {
                            unitList.Add(targetUnit);
                        }
                    }
                    break;
                case DamageRangeType.Circle:
                    {
                        unitList = GetUnitsByCircleRange(centerPoint, damageRangeConfig.mMinRange, damageRangeConfig.mMaxRange, affectGroupType, attackerGroupType);
                    }
                    break;
                case DamageRangeType.Sector:
                    break;
                case DamageRangeType.Rectangle:
                    break;
            }
            return unitList;
        }

        /// <summary>
        /// 根据中心点以及最大范围搜索指定组的单位
        /// </summary>
        /// <param name="centerPosition">中心点</param>
        /// <param name="minRange">最小范围</param>
        /// <param name="maxRange">最大范围</param>
        /// <param name="targetGroupType">指定组</param>
        /// <param name="selfGroupType">自己组</param>
        /// <returns>返回范围内指定组的单位</returns>
        public List<UnitEntity> GetUnitsByCircleRange(Vector3 centerPosition,
            float minRange, float maxRange,
            GroupType targetGroupType, GroupType selfGroupType)
        {
            // targetGroupType is treated as bit flags relative to selfGroupType: the SelfTeam bit
            // adds units on the caller's own side and the EnemyTeam bit adds the other side, so
            // both bits return everyone in the ring. Both bounds are inclusive. Example: minRange
            // 1 and maxRange 3 keep units at distance 1 or 3 but drop one at 0.5.
            List<UnitEntity> result = new List<UnitEntity>();
            if ((targetGroupType & GroupType.SelfTeam) != 0)
            {
                // Example: selfGroupType EnemyTeam with the SelfTeam bit set scans mEnemyTeamList,
                // which holds the attacker's allies.
                var friends = selfGroupType == GroupType.SelfTeam ? mSelfTeamList : mEnemyTeamList;
                foreach (var curSelf in friends)
                {
                    var distance = Vector2.Distance(centerPosition, curSelf.mPosition);
                    if (distance <= maxRange && distance >= minRange)
                    {
                        result.Add(curSelf);
                    }
                }
            }

            if ((targetGroupType & GroupType.EnemyTeam) != 0)
            {
                var enemies = selfGroupType == GroupType.SelfTeam ? mEnemyTeamList : mSelfTeamList;
                foreach (var curEnemy in enemies)
                {
                    var distance = Vector2.Distance(centerPosition, curEnemy.mPosition);
                    if (distance <= maxRange && distance >= minRange)
                    {
                        result.Add(curEnemy);
                    }
                }
            }
            // Allies come before opponents in the result.
            return result;
        }
    }
}
