/*
 * Tests GalneLor's state machines, its object pool and its fade transition by calling them
 * directly. The nested states and transitions write to a shared List<string> context, so each test
 * checks the order of starts, ends and transitions by comparing the log with an expected sequence.
 * The pool and fade tests load an empty scene first, since they create Unity objects.
 */
using System.Collections.Generic;
using GalneLor.Optimization;
using GalneLor.StatesSystem;
using GalneLor.Transitions;
using UnityEngine;
using Xunit;

/// <summary>
/// GalneLor's state machines, pool and fade.
/// </summary>
public class LibraryTests
{
    #region States that write down what is done to them

    /// <summary>
    /// Uses GetType().Name, so B and C log under their own names without overriding anything.
    /// </summary>
    public class A : State<List<string>>
    {
        public override void Start() { _context.Add(GetType().Name + " start"); }
        public override void End() { _context.Add(GetType().Name + " end"); }
        public override void Update(float deltaTime) { }
        public override void Reason() { }
    }

    public class B : A { }

    public class C : A { }

    /// <summary>
    /// Condition returns open, so a test decides when the transition may fire, and Start logs
    /// "transition" to show where a transition runs between the old state's End and the new state's
    /// Start.
    /// </summary>
    public class Go : StateTransition<List<string>>
    {
        public bool open;
        public override void Start() { _context.Add("transition"); }
        public override void End() { }
        public override bool Condition() { return open; }
    }

    /// <summary>
    /// Next calls the owning machine's ChangeState with no target, and in the sequential test this
    /// moves the machine on to its next state whichever Step it is called on.
    /// </summary>
    public class Step : AnyState<List<string>>
    {
        public string name;
        public override void Start() { _context.Add(name + " start"); }
        public override void End() { _context.Add(name + " end"); }
        public void Next() { _machine.ChangeState(); }
    }

    public class Sequenced : SequentialState<List<string>>
    {
        public override void Start() { _context.Add("sequenced start"); }
        public override void End() { _context.Add("sequenced end"); }
        public override void Update(float deltaTime) { }
        public override void Reason() { }
    }

    public class D : DynamicState<List<string>>
    {
        public override void Start() { _context.Add("D start"); }
        public override void End() { _context.Add("D end"); }
        public override void Update(float deltaTime) { }
        public override void Reason() { }
    }

    /// <summary>
    /// Overrides only Start, so leaving E logs D's "D end".
    /// </summary>
    public class E : D
    {
        public override void Start() { _context.Add("E start"); }
    }

    public class DynamicGo : DynamicStateTransition<List<string>>
    {
        /// <summary>
        /// Starts open, so a new DynamicGo fires on the first check unless a test closes it.
        /// </summary>
        public bool open = true;
        public override void Start() { _context.Add("transition"); }
        public override void End() { }
        public override bool Condition() { return open; }
    }

    #endregion

    [Fact]
    public void StateMachineChangesOnUpdateEndsBeforeStartingAndRunsTransitions()
    {
        List<string> log = new List<string>();
        StateMachine<List<string>> machine = new StateMachine<List<string>>(log, new A());
        machine.AddState(new B());
        // The initial state's Start waits for the first Update.
        Assert.Empty(log);
        machine.Update(0f);
        Assert.Equal(new[] { "A start" }, log);

        machine.ChangeState<B>();
        // Once B has been requested, AllowStateChange<B> reports false.
        Assert.False(machine.AllowStateChange<B>());
        machine.Update(0f);
        Assert.Equal(new[] { "A start", "A end", "B start" }, log);

        // C was never added, so the request changes nothing and the log stays at three entries.
        machine.ChangeState<C>();
        machine.Update(0f);
        Assert.Equal(3, log.Count);

        Go go = new Go();
        machine.AddTransition(go, typeof(B), typeof(A));
        machine.CheckTransitions();
        machine.Update(0f);
        Assert.Equal(3, log.Count);
        go.open = true;
        machine.CheckTransitions();
        machine.Update(0f);
        // The transition's Start is logged after B ends and before A starts.
        Assert.Equal(new[] { "B end", "transition", "A start" }, log.GetRange(3, 3));

        // A transition to the current state, or to a state never added, leaves later checks free.
        machine.AddGlobalTransition(new Go { open = true }, typeof(A));
        // The global transition targets A while A is current, and the log shows nothing added.
        machine.CheckTransitions();
        machine.Update(0f);
        Go nowhere = new Go { open = true };
        machine.AddTransition(nowhere, typeof(A), typeof(C));
        machine.CheckTransitions();
        machine.Update(0f);
        nowhere.open = false;
        machine.AddTransition(new Go { open = true }, typeof(A), typeof(B));
        machine.CheckTransitions();
        machine.Update(0f);
        // The log still holds six entries before this change, so neither no-op transition logged
        // anything or blocked the A-to-B transition.
        Assert.Equal(new[] { "A end", "transition", "B start" }, log.GetRange(6, 3));
    }

    [Fact]
    public void SequentialMachineRunsItsStatesInOrderAndStartsOver()
    {
        List<string> log = new List<string>();
        SequentialStateMachine<List<string>> machine = new SequentialStateMachine<List<string>>(log);
        Step first = new Step { name = "1" };
        machine.AddState(first);
        machine.AddState(new Step { name = "2" });
        // Index 9 is past the two states already added, and the log shows Sequenced running third.
        machine.InsertStateAt(9, new Sequenced());
        machine.Update(0f);
        // Without a Next call, Update starts no state.
        Assert.Empty(log);

        first.Next();
        machine.Update(0f);
        first.Next();
        first.Next();
        // Two Next calls before one Update produce only one step, from 1 to 2.
        machine.Update(0f);
        Assert.Equal(new[] { "1 start", "1 end", "2 start" }, log);
        first.Next();
        machine.Update(0f);
        first.Next();
        machine.Update(0f);
        machine.Update(0f);
        // After Sequenced ends, the machine starts over at state 1, and an Update without a Next
        // call adds nothing.
        Assert.Equal(new[] { "1 start", "1 end", "2 start", "2 end", "sequenced start", "sequenced end", "1 start" }, log);
    }

    [Fact]
    public void DynamicMachineChangesByNameIgnoresUnknownNamesAndTakesGlobalTransitions()
    {
        List<string> log = new List<string>();
        // The initial D is reachable later by typeof(D).ToString(), as the ChangeState below
        // shows.
        DynamicStateMachine<List<string>> machine = new DynamicStateMachine<List<string>>(log, new D());
        machine.AddState("E", new E());
        machine.Update(0f);
        machine.ChangeState("nowhere");
        machine.Update(0f);
        // The unknown name "nowhere" is ignored and D stays current.
        Assert.Equal(new[] { "D start" }, log);

        machine.AddGlobalTransition(new DynamicGo(), "E");
        machine.CheckTransitions();
        machine.Update(0f);
        // The global transition to E logs in the same order as the typed machine: old end,
        // transition, new start.
        Assert.Equal(new[] { "D start", "D end", "transition", "E start" }, log);
        machine.ChangeState(typeof(D).ToString());
        machine.Update(0f);
        Assert.Equal("D start", log[log.Count - 1]);

        // A transition to the current state, or to a name never added, leaves later checks free.
        machine.ChangeState("E");
        machine.Update(0f);
        DynamicGo nowhere = new DynamicGo();
        machine.AddTransition(nowhere, "E", "nowhere");
        machine.AddTransition(new DynamicGo(), "E", typeof(D).ToString());
        machine.CheckTransitions();
        machine.Update(0f);
        nowhere.open = false;
        machine.CheckTransitions();
        machine.Update(0f);
        // The end of the log shows a single E-to-D change, with "D end" coming from E's inherited
        // End.
        Assert.Equal(new[] { "E start", "D end", "transition", "D start" }, log.GetRange(log.Count - 4, 4));
    }

    [Fact]
    public void DelegatedMachineKeepsOneChangePendingAndIgnoresUnknownIds()
    {
        List<string> log = new List<string>();
        DelegatedStateMachine.DelegatedState idle = new DelegatedStateMachine.DelegatedState { OnStart = () => log.Add("idle start"), OnEnd = () => log.Add("idle end"), OnUpdate = t => log.Add("idle update") };
        DelegatedStateMachine machine = new DelegatedStateMachine(idle);
        machine.AddState(1, new DelegatedStateMachine.DelegatedState { OnStart = () => log.Add("run start") });
        machine.AddState(2, new DelegatedStateMachine.DelegatedState { OnStart = () => log.Add("walk start") });
        // A single Update both starts idle and runs its update callback.
        machine.Update(0f);
        Assert.Equal(new[] { "idle start", "idle update" }, log);

        machine.ChangeState(1);
        machine.ChangeState(2);
        // Of two requests made before one Update, only the first, state 1, is applied.
        machine.Update(0f);
        Assert.Equal(new[] { "idle start", "idle update", "idle end", "run start" }, log);
        // Id 7 was never added, so the request is ignored and the later request for 2 still goes
        // through.
        machine.ChangeState(7);
        machine.Update(0f);
        machine.ChangeState(2);
        machine.Update(0f);
        Assert.Equal("walk start", log[log.Count - 1]);
    }

    [Fact]
    public void PoolPoliciesGiveNothingReuseOrGrowWhenAllAreHeld()
    {
        Player.LoadScene(() => { });
        Transform parent = new GameObject("Pools").transform;

        // A STATIC pool of one object hands out that object active and then returns null while it
        // is held.
        GameObjectPool<SpriteRenderer> fixedPool = new GameObjectPool<SpriteRenderer>(null, Pool<SpriteRenderer>.PolicyType.STATIC, parent);
        fixedPool.InitializePool(1);
        Assert.True(fixedPool.GetAvailable().gameObject.activeSelf);
        Assert.Null(fixedPool.GetAvailable());

        GameObjectPool<SpriteRenderer> eager = new GameObjectPool<SpriteRenderer>(null, Pool<SpriteRenderer>.PolicyType.EAGER, parent);
        eager.InitializePool(2);
        List<SpriteRenderer> released = new List<SpriteRenderer>();
        eager.OnRelease += released.Add;
        SpriteRenderer first = eager.GetAvailable();
        eager.GetAvailable();
        // With both objects of the EAGER pool held, the pool takes back the first one handed out,
        // raises OnRelease with it and returns it again.
        Assert.Same(first, eager.GetAvailable());
        Assert.Equal(new[] { first }, released);
        eager.Release(first);
        Assert.Single(eager.GetActiveElements());

        // A LAZY pool grows when all its objects are held, so Count goes from 1 to 2.
        GameObjectPool<SpriteRenderer> lazy = new GameObjectPool<SpriteRenderer>(null, Pool<SpriteRenderer>.PolicyType.LAZY, parent);
        lazy.InitializePool(1);
        Assert.NotSame(lazy.GetAvailable(), lazy.GetAvailable());
        Assert.Equal(2, lazy.Count);
        lazy.ReleaseAll();
        Assert.Empty(lazy.GetActiveElements());
    }

    [Fact]
    public void FadeCallsBackWhenObscuredThenWhenCompletedAndDropsOverlappingRequests()
    {
        Player.LoadScene(() => { });
        List<string> log = new List<string>();
        FadeTransitionController.PerformTransition(0.2f, 0.2f, Color.black, () => log.Add("obscured"), () => log.Add("completed"));
        // This second request comes while the first fade is still running, and its callback never
        // appears in the log.
        FadeTransitionController.PerformTransition(0.2f, 0.2f, Color.black, () => log.Add("second"), null);
        GUITexture overlay = TestGame.Find<GUITexture>();
        // After seven frames, only the first callback has run and the overlay is still shown.
        for (int i = 0; i < 7; i++) Player.Frame();
        Assert.Equal(new[] { "obscured" }, log);
        Assert.True(overlay.enabled);
        // Seven frames later, the completion callback has run and the overlay is hidden.
        for (int i = 0; i < 7; i++) Player.Frame();
        Assert.Equal(new[] { "obscured", "completed" }, log);
        Assert.False(overlay.enabled);
    }
}
