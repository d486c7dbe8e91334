/*
 * Builds small behavior trees from BehaviorTree nodes, using Step leaves that append to a shared
 * log. Each test ticks the tree through Run and asserts two things: the status returned on every
 * tick, and the exact order of enter, execute and exit entries, which shows how each node kind
 * picks, continues or interrupts its children.
 */
using System.Collections.Generic;
using BehaviorTree;
using Xunit;

public class BehaviorTreeTests
{
    /// <summary>
    /// A leaf that runs for `ticks` ticks and records Enter, Execute and Exit in a shared log.
    /// </summary>
    class Step : BevNodeTerminal
    {
        readonly string name;
        readonly int ticks;
        readonly List<string> log;
        /// <summary>
        /// Counts executions since the last enter. Each Execute adds one and compares the count
        /// with ticks, so ticks 1 finishes on the first execute and ticks 2 on the second.
        /// </summary>
        int done;

        public Step(BevNode parent, string name, int ticks, List<string> log, BevNodePrecondition pre = null)
            : base(parent, pre)
        {
            this.name = name;
            this.ticks = ticks;
            this.log = log;
        }

        /// <summary>
        /// Resetting on enter lets a leaf that is entered again, as eat is by the loop, run its
        /// full ticks once more.
        /// </summary>
        protected override void _DoEnter(object input) { done = 0; log.Add(name + ".enter"); }

        protected override BevRunningStatus _DoExecute(object input, object output)
        {
            log.Add(name);
            return ++done >= ticks ? BevRunningStatus.k_BRS_Finish : BevRunningStatus.k_BRS_Executing;
        }

        /// <summary>
        /// The status is logged as a number. The expected logs read exit1 for a leaf that finished
        /// and exit-1 for one cut off by a higher-priority sibling.
        /// </summary>
        protected override void _DoExit(object input, BevRunningStatus exitID) { log.Add(name + ".exit" + (int)exitID); }
    }

    /// <summary>
    /// A precondition the test switches at will: while on is false, the node it guards is not
    /// chosen.
    /// </summary>
    class Flag : BevNodePrecondition
    {
        public bool on;
        public bool ExternalCondition(object input) { return on; }
    }

    /// <summary>
    /// Evaluation is asserted before every tick, so a tree that can pick no child fails the test
    /// instead of being ticked.
    /// </summary>
    static BevRunningStatus Run(BevNode root)
    {
        Assert.True(root.Evaluate(null));
        return root.Tick(null, null);
    }

    [Fact]
    public void TreeOfEveryNodeKindTicksByTheRules()
    {
        var log = new List<string>();
        var alarm = new Flag();
        var root = new BevNodePrioritySelector(null);
        var flee = new Step(root, "flee", 1, log, alarm);
        var sequence = new BevNodeSequence(root);
        var loop = new BevNodeLoopSelector(sequence, 2);
        loop.AddChildNode(new Step(loop, "eat", 1, log));
        var parallel = new BevNodeParallel(sequence);
        // Under AND, the parallel finishes only when every child has finished. The log shows look
        // is not executed again after finishing while walk runs its second tick.
        parallel.SetFinishCondition(E_ParallelFinishCondition.k_PFC_AND);
        parallel.AddChildNode(new Step(parallel, "walk", 2, log)).AddChildNode(new Step(parallel, "look", 1, log));
        var random = new BevNodeWeightedRandomSelector(sequence);
        // With weight 0, never is not picked, as the log confirms.
        random.AddChildNode(new Step(random, "idle", 1, log), 1f).AddChildNode(new Step(random, "never", 1, log), 0f);
        sequence.AddChildNode(loop).AddChildNode(parallel).AddChildNode(random);
        root.AddChildNode(flee).AddChildNode(sequence);

        Assert.Equal(BevRunningStatus.k_BRS_Executing, Run(root)); // eat, pass 1 of 2
        Assert.Equal(BevRunningStatus.k_BRS_Executing, Run(root)); // eat, pass 2: loop done
        Assert.Equal(BevRunningStatus.k_BRS_Executing, Run(root)); // walk 1 and look
        Assert.Equal(BevRunningStatus.k_BRS_Executing, Run(root)); // walk 2: parallel done
        Assert.Equal(BevRunningStatus.k_BRS_Executing, Run(root)); // idle: a weighted pick never finishes
        Assert.Equal(new[] { "eat.enter", "eat", "eat.exit1", "eat.enter", "eat", "eat.exit1",
            "walk.enter", "walk", "look.enter", "look", "look.exit1", "walk", "walk.exit1",
            "idle.enter", "idle", "idle.exit1" }, log);

        log.Clear();
        // Once alarm is on, the priority selector switches to flee. Flee needs one tick, so the
        // root itself finishes this time.
        alarm.on = true;
        Assert.Equal(BevRunningStatus.k_BRS_Finish, Run(root));
        Assert.Equal(new[] { "flee.enter", "flee", "flee.exit1" }, log);
    }

    [Fact]
    public void HigherPriorityChildInterruptsTheRunningLeaf()
    {
        var log = new List<string>();
        var alarm = new Flag();
        var root = new BevNodePrioritySelector(null);
        root.AddChildNode(new Step(root, "flee", 1, log, alarm)).AddChildNode(new Step(root, "wander", 5, log));

        Assert.Equal(BevRunningStatus.k_BRS_Executing, Run(root));
        alarm.on = true;
        Run(root);
        // Wander is still running when flee's precondition turns true. It gets an exit with -1
        // before flee enters.
        Assert.Equal(new[] { "wander.enter", "wander", "wander.exit-1", "flee.enter", "flee", "flee.exit1" }, log);
    }

    [Fact]
    public void NonePrioritySelectorKeepsTheRunningChild()
    {
        var log = new List<string>();
        var first = new Flag();
        var root = new BevNodeNonePrioritySelector(null, null);
        root.AddChildNode(new Step(root, "a", 3, log, first)).AddChildNode(new Step(root, "b", 3, log));

        Run(root);
        first.on = true;
        Run(root);
        // On the first tick a is blocked, so b starts. On the second tick a could run, but b keeps
        // running without an exit or a fresh enter.
        Assert.Equal(new[] { "b.enter", "b", "b" }, log);
    }

    [Fact]
    public void PreconditionsCombine()
    {
        BevNodePrecondition t = new BevNodePreconditionTRUE(), f = new BevNodePreconditionFALSE();
        Assert.True(new BevNodePreconditionNOT(f).ExternalCondition(null));
        Assert.False(new BevNodePreconditionAND(t, f).ExternalCondition(null));
        Assert.True(new BevNodePreconditionOR(f, t).ExternalCondition(null));
        Assert.False(new BevNodePreconditionXOR(t, t).ExternalCondition(null));
        // A bare node whose precondition is false does not pass evaluation.
        Assert.False(new BevNode(null, f).Evaluate(null));
    }

    [Fact]
    public void OrParallelFinishesWithItsFirstChild()
    {
        var log = new List<string>();
        var parallel = new BevNodeParallel(null);
        parallel.AddChildNode(new Step(parallel, "long", 5, log)).AddChildNode(new Step(parallel, "short", 1, log));
        // Under the parallel's OR setting, short finishes on the first tick, and that alone ends
        // the parallel even though long needs five ticks.
        Assert.Equal(BevRunningStatus.k_BRS_Finish, Run(parallel));
    }
}
