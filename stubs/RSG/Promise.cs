// Replacement of the RSG promise library (RSG): a promise settles once; handlers added after it
// settled run at once; a throw in a handler is logged as the engine logs errors (Host.Errors and
// the error output) and rejects the promise that Then returned, and a rejection passes down the
// chain to the next Catch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Then(Func<IPromise> onResolved);
        IPromise<T> Then<T>(Func<IPromise<T>> onResolved);
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
        IPromise Then(Func<T, IPromise> onResolved);
        IPromise<TConverted> Then<TConverted>(Func<T, IPromise<TConverted>> onResolved);
        IPromise<TConverted> Then<TConverted>(Func<T, TConverted> transform);
        IPromise<T> Catch(Action<Exception> onRejected);
    }

    internal enum PromiseState
    {
        Pending,
        Rejected,
        Resolved,
    }

    /// <summary>What both kinds of promise share: the state and the handlers waiting for it.</summary>
    public abstract class PromiseBase
    {
        private readonly List<Action> waiting = new List<Action>();

        internal PromiseState CurState { get; private set; }

        protected Exception error;

        private protected void Settle(PromiseState state)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("A promise can settle only once; it is already " + CurState);
            }
            CurState = state;
            foreach (Action handler in waiting.ToList())
            {
                handler();
            }
            waiting.Clear();
        }

        /// <summary>Runs the handler when the promise settles, or now if it has.</summary>
        protected void OnSettled(Action handler)
        {
            if (CurState == PromiseState.Pending)
            {
                waiting.Add(handler);
            }
            else
            {
                handler();
            }
        }

        /// <summary>Runs a handler for the next promise, rejecting it when the handler throws.</summary>
        protected static void Guard(Action<Exception> reject, Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                // Each handler throw is logged here, even one that a later Catch handles; RSG
                // itself only rejects the next promise.
                UnityEngine.Host.Errors.Add(e);
                Console.Error.WriteLine("promise handler threw: " + e);
                reject(e);
            }
        }
    }

    public class Promise : PromiseBase, IPromise
    {
        public void Resolve() { Settle(PromiseState.Resolved); }

        public void Reject(Exception ex)
        {
            error = ex;
            Settle(PromiseState.Rejected);
        }

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        /// <summary>Resolves when every promise has, or rejects with the first rejection.</summary>
        public static IPromise All(IEnumerable<IPromise> promises)
        {
            var all = new Promise();
            List<IPromise> list = promises.ToList();
            int left = list.Count;
            if (left == 0)
            {
                all.Resolve();
            }
            foreach (IPromise promise in list)
            {
                promise.Then(() =>
                {
                    if (--left == 0 && all.CurState == PromiseState.Pending)
                    {
                        all.Resolve();
                    }
                }).Catch(e =>
                {
                    if (all.CurState == PromiseState.Pending)
                    {
                        all.Reject(e);
                    }
                });
            }
            return all;
        }

        private void Handle(Action onResolved, Action<Exception> onRejected)
        {
            OnSettled(() =>
            {
                if (CurState == PromiseState.Resolved)
                {
                    onResolved();
                }
                else
                {
                    onRejected(error);
                }
            });
        }

        public IPromise Then(Action onResolved)
        {
            var next = new Promise();
            Handle(() => Guard(next.Reject, () => { onResolved(); next.Resolve(); }), next.Reject);
            return next;
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            var next = new Promise();
            Handle(() => Guard(next.Reject, () => onResolved().Then(next.Resolve).Catch(next.Reject)), next.Reject);
            return next;
        }

        public IPromise<T> Then<T>(Func<IPromise<T>> onResolved)
        {
            var next = new Promise<T>();
            Handle(() => Guard(next.Reject, () => onResolved().Then(next.Resolve).Catch(next.Reject)), next.Reject);
            return next;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var next = new Promise();
            Handle(next.Resolve, e => Guard(next.Reject, () => { onRejected(e); next.Resolve(); }));
            return next;
        }
    }

    public class Promise<T> : PromiseBase, IPromise<T>
    {
        private T value;

        public void Resolve(T value)
        {
            this.value = value;
            Settle(PromiseState.Resolved);
        }

        public void Reject(Exception ex)
        {
            error = ex;
            Settle(PromiseState.Rejected);
        }

        public static IPromise<T> Resolved(T value)
        {
            var promise = new Promise<T>();
            promise.Resolve(value);
            return promise;
        }

        private void Handle(Action<T> onResolved, Action<Exception> onRejected)
        {
            OnSettled(() =>
            {
                if (CurState == PromiseState.Resolved)
                {
                    onResolved(value);
                }
                else
                {
                    onRejected(error);
                }
            });
        }

        public IPromise Then(Action<T> onResolved)
        {
            var next = new Promise();
            Handle(v => Guard(next.Reject, () => { onResolved(v); next.Resolve(); }), next.Reject);
            return next;
        }

        public IPromise Then(Func<T, IPromise> onResolved)
        {
            var next = new Promise();
            Handle(v => Guard(next.Reject, () => onResolved(v).Then(next.Resolve).Catch(next.Reject)), next.Reject);
            return next;
        }

        public IPromise<TConverted> Then<TConverted>(Func<T, IPromise<TConverted>> onResolved)
        {
            var next = new Promise<TConverted>();
            Handle(v => Guard(next.Reject, () => onResolved(v).Then(next.Resolve).Catch(next.Reject)), next.Reject);
            return next;
        }

        public IPromise<TConverted> Then<TConverted>(Func<T, TConverted> transform)
        {
            var next = new Promise<TConverted>();
            Handle(v => Guard(next.Reject, () => next.Resolve(transform(v))), next.Reject);
            return next;
        }

        public IPromise<T> Catch(Action<Exception> onRejected)
        {
            var next = new Promise<T>();
            Handle(next.Resolve, e => Guard(next.Reject, () => { onRejected(e); next.Resolve(default(T)); }));
            return next;
        }
    }
}
