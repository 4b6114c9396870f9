/*
 * Exercises LifeSystem as a component on a new GameObject; its state is saved through
 * Global.Player's life info. A second LifeSystem created later in the same folder therefore shows
 * what the first one saved. The tests cover losing lives, the timed refill, adding lives up to
 * MaxLives and infinite lives.
 */
using System;
using UnityEngine;
using Xunit;

public class LivesTests
{
    static LifeSystem NewLifeSystem()
    {
        return new GameObject("Lives").AddComponent<LifeSystem>();
    }

    [Fact]
    public void LosingALifeStartsTheRefillTimerAndALifeComesBackAfterIt()
    {
        Sandbox.NewPersistentFolder();
        LifeSystem lives = NewLifeSystem();
        int changes = 0;
        lives.OnLifeCountChangedEvent += l => changes++;

        lives.DeadOnce();
        lives.DeadOnce();

        Assert.Equal(3, lives.GetCurrentLifeCount());
        Assert.False(lives.IsFull());
        // Each death raises OnLifeCountChangedEvent once.
        Assert.Equal(2, changes);

        // One refill period passes: the saved timer is moved back, as when the game was closed.
        LifeSystemInfo info = Global.Player.GetLifeInfo();
        info.refillStart -= TimeSpan.FromMinutes(LifeSystem.RefillMinutes).Ticks;
        Global.Player.SetLifeInfo(info);

        // On load the new LifeSystem counts one elapsed refill period and adds one life, so 3
        // becomes 4.
        Assert.Equal(4, NewLifeSystem().GetCurrentLifeCount());
    }

    [Fact]
    public void WithNoLifeLeftTheLevelCannotBePlayedUntilOneIsAdded()
    {
        Sandbox.NewPersistentFolder();
        LifeSystem lives = NewLifeSystem();
        // One death more than MaxLives checks that the count stops at 0 rather than going
        // negative.
        for (int i = 0; i < LifeSystem.MaxLives + 1; i++)
        {
            lives.DeadOnce();
        }

        Assert.Equal(0, lives.GetCurrentLifeCount());
        Assert.False(lives.CanPlay());

        lives.AddLifeOnce();

        Assert.True(lives.CanPlay());
        // The added life is saved, since a fresh LifeSystem reads 1.
        Assert.Equal(1, NewLifeSystem().GetCurrentLifeCount());
    }

    [Fact]
    public void AddingALifeStopsAtFull()
    {
        Sandbox.NewPersistentFolder();
        LifeSystem lives = NewLifeSystem();

        lives.AddLifeOnce();

        Assert.True(lives.IsFull());
        Assert.Equal(LifeSystem.MaxLives, lives.GetCurrentLifeCount());
    }

    [Fact]
    public void InfiniteLivesAreNotLostAndAreKept()
    {
        Sandbox.NewPersistentFolder();
        LifeSystem lives = NewLifeSystem();
        lives.DeadOnce();

        lives.SetInfiniteLife();
        // A death after SetInfiniteLife costs nothing. A later LifeSystem reports the count as
        // MaxLives, even though one life was lost before the switch.
        lives.DeadOnce();

        LifeSystem later = NewLifeSystem();
        Assert.True(later.IsInfinite());
        Assert.True(later.CanPlay());
        Assert.Equal(LifeSystem.MaxLives, later.GetCurrentLifeCount());
    }
}
