// Replacement of the behaviour-tree library that the game's AI is built on (BehaviorTree): actions
// that a precondition guards, composed under a prioritized selector, ticked with the working data
// of the entity they drive.
using System.Collections.Generic;

namespace BehaviorTree
{
    public class BTWorkingData
    {
    }

    public abstract class BTPrecondition
    {
        public abstract bool IsTrue(BTWorkingData wData);
    }

    public abstract class BTAction
    {
        protected readonly List<BTAction> children = new List<BTAction>();
        private BTPrecondition precondition;

        public BTAction SetPrecondition(BTPrecondition condition)
        {
            precondition = condition;
            return this;
        }

        public BTAction AddChild(BTAction child)
        {
            children.Add(child);
            return this;
        }

        /// <summary>Whether the action may run now.</summary>
        public bool Evaluate(BTWorkingData wData)
        {
            return (precondition == null || precondition.IsTrue(wData)) && OnEvaluate(wData);
        }

        /// <summary>Runs the action for a frame.</summary>
        public void Update(BTWorkingData wData, float delta)
        {
            OnUpdate(wData, delta);
        }

        /// <summary>Leaves the running action, so the next Update starts afresh.</summary>
        public void Transition(BTWorkingData wData)
        {
            OnTransition(wData);
        }

        protected virtual bool OnEvaluate(BTWorkingData wData)
        {
            return true;
        }

        protected virtual void OnUpdate(BTWorkingData wData, float delta)
        {
        }

        protected virtual void OnTransition(BTWorkingData wData)
        {
        }
    }

    /// <summary>
    /// Runs the first child that may run; the child it ran before is left when another takes over.
    /// </summary>
    public class BTActionPrioritizedSelector : BTAction
    {
        private BTAction running;

        protected override bool OnEvaluate(BTWorkingData wData)
        {
            return children.Exists(child => child.Evaluate(wData));
        }

        protected override void OnUpdate(BTWorkingData wData, float delta)
        {
            BTAction chosen = children.Find(child => child.Evaluate(wData));
            if (chosen != running && running != null)
            {
                running.Transition(wData);
            }
            running = chosen;
            if (chosen != null)
            {
                chosen.Update(wData, delta);
            }
        }

        protected override void OnTransition(BTWorkingData wData)
        {
            if (running != null)
            {
                running.Transition(wData);
                running = null;
            }
        }
    }
}
