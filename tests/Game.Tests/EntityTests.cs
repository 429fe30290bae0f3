/*
 * Checks the entity runtime under the battle: destruction reaching down a context's tree but not
 * up, a unit skipping a null skill entry, a timed wait resumed by master updates, and team-flag
 * conversion. Entity tests destroy and recreate the master first, so that no tree left by another
 * test leaks in.
 */
using ET;
using SydaVan.Core;
using UnityEngine;
using Xunit;

// The battle's entity tree and its battle-time waits.
public class EntityTests
{
    [Fact]
    public void DestroyOnAParentReachesItsChildrenAndComponents()
    {
        MasterEntity.Destroy();
        MasterEntity.Create();
        var context = BattleContext.Instance;
        var update = context.GetComponent<UpdateComponent>();
        var effect = Entity.CreateWithParent<EffectEntity>(context);
        var view = effect.AddComponent<ViewComponent>(new GameObject("Effect"));

        // Only the context is destroyed; the asserts expect its update component, its child effect
        // and that effect's view to go with it, and the master above it to stay.
        Entity.Destroy(context);

        Assert.True(context.IsDisposed);
        Assert.Null(BattleContext.Instance); // BattleContext.OnDestroy ran
        Assert.True(update.IsDisposed);
        Assert.True(effect.IsDisposed);
        Assert.True(view.IsDisposed);
        Assert.Null(view.mGameObject); // ViewComponent.OnDestroy ran
        Assert.False(MasterEntity.Instance.IsDisposed);
        MasterEntity.Destroy();
    }

    [Fact]
    public void AUnitSkipsAnEmptySlotInItsSkillList()
    {
        MasterEntity.Destroy();
        MasterEntity.Create();
        var data = Sirenix.Serialization.SerializationUtility.DeserializeValue<UnitDataObject>(
            Resources.Load<TextAsset>("Data/Unit_Cricket").bytes, Sirenix.Serialization.DataFormat.JSON);
        data.SkillList.Add(null);

        var unit = Entity.CreateWithParent<UnitEntity>(BattleContext.Instance, data);

        Assert.Single(unit.mSkillList);
        Assert.Null(unit.GetSkillAbility("Skill_Unknown"));
        MasterEntity.Destroy();
    }

    [Fact]
    public void AWaitResumesOnlyAfterTheTimerHasPassedIt()
    {
        MasterEntity.Destroy();
        MasterEntity.Create();
        bool resumed = false;
        async ETTask Wait()
        {
            await TimeHelper.WaitAsync(100);
            resumed = true;
        }

        Wait().Coroutine();
        // Reading the wait as milliseconds against Update's seconds, the first tick reaches 60,
        // short of 100, and the second reaches 120, past it.
        MasterEntity.Instance.Update(0.06f);
        Assert.False(resumed);
        MasterEntity.Instance.Update(0.06f);
        Assert.True(resumed);
        MasterEntity.Destroy();
    }

    [Fact]
    public void AnEnemysEffectOnBothTeamsStillReachesBothTeams()
    {
        // Converted from an enemy caster's side, its enemy team is the self team.
        Assert.Equal(GroupType.SelfTeam, SydaVan.Core.GameFunction.ConverGroup(GroupType.EnemyTeam, GroupType.EnemyTeam));
        Assert.Equal(GroupType.SelfTeam | GroupType.EnemyTeam, SydaVan.Core.GameFunction.ConverGroup(GroupType.EnemyTeam, GroupType.SelfTeam | GroupType.EnemyTeam));
    }
}
