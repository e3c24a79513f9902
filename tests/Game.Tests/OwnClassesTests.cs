using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the project's own written classes carry, that the jobs rest on.</summary>
    public class OwnClassesTests
    {
        public OwnClassesTests() { EngineHost.Reset(); }

        [Fact]
        public void LanguageGivesTheTablesTextAndTheIdForAnAbsentOne()
        {
            Assert.Equal("Account must be 4-16 letters or digits.", LanguageManager.GetInstance().Get(1200011));
            Assert.Equal("999", LanguageManager.GetInstance().Get(999));
        }

        [Fact]
        public void ListViewLaysOutOneItemPerEntryDownTheColumn()
        {
            GameObject parent = new GameObject("list"), prefab = new GameObject("item");
            Dictionary<string, int> layout = new Dictionary<string, int> { { "row", 3 }, { "cols", 1 }, { "height", 40 } };
            ArrayList items = PublicViewCreate.CreateListView(layout, parent, prefab);
            Assert.Equal(3, items.Count);
            Assert.Equal(3, parent.transform.childCount);
            Assert.Equal(new Vector3(0, -80, 0), ((GameObject)items[2]).transform.localPosition);
            layout["num"] = 2;
            Assert.Equal(5, PublicViewCreate.AddListView(layout, parent, prefab, items).Count);
            Assert.Equal(new Vector3(0, -160, 0), ((GameObject)items[4]).transform.localPosition);
        }

        [Fact]
        public void PoolReusesADespawnedInstance()
        {
            MyPoolManager pool = MyPoolManager.GetInstance();
            pool.SetPrefab("arrow", new GameObject("arrow").transform);
            Transform first = pool.SpawnObjectFromPoolByName("arrow");
            pool.Despawn("arrow", first);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(first, pool.SpawnObjectFromPoolByName("arrow"));
            Assert.True(first.gameObject.activeSelf);
            Assert.NotSame(first, pool.SpawnObjectFromPoolByName("arrow"));
        }

        [Fact]
        public void SoldierWalksFromItsWalkStepAndStopsAtItsStandStep()
        {
            SoldierSprite soldier = new GameObject("soldier").AddComponent<SoldierSprite>();
            SoldierInfo info = new SoldierInfo();
            info.SoldierActions.Add(new SoldierAction { startTime = 0, actionSpeed = 60, actionType = 0, actionParams = new List<List<int>>() });
            info.SoldierActions.Add(new SoldierAction { startTime = 1000, actionType = AnimationType.AnimationStand, actionParams = new List<List<int>>() });
            soldier.SoldierInfos = info;
            soldier.BeginBattle();
            for (int i = 0; i < 15; i++) EngineHost.Step(1f / 30);
            float walked = soldier.transform.localPosition.x;
            Assert.InRange(walked, 20f, 40f);
            for (int i = 0; i < 30; i++) EngineHost.Step(1f / 30);
            float stood = soldier.transform.localPosition.x;
            Assert.InRange(stood, 55f, 65f);
            for (int i = 0; i < 30; i++) EngineHost.Step(1f / 30);
            Assert.Equal(stood, soldier.transform.localPosition.x);
        }
    }
}
