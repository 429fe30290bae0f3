/*
 * Provides a lightweight awaitable and the builder that lets async methods return it. The builder
 * creates an ETTask up front and runs the method inline. At each await it registers MoveNext as
 * the awaiter's continuation. When the method ends, the builder completes the task with a result
 * or an exception. Completion sets the flag and then runs the stored continuation, which resumes
 * the awaiting method.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using SydaVan.Core;

namespace ET
{
    /// <summary>
    /// Single-threaded awaitable for battle logic. It is its own awaiter, so both `await task` and
    /// `await task.GetAwaiter()` work. Continuations run synchronously where the task completes,
    /// e.g. inside TimerComponent.Update.
    /// </summary>
    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder))]
    public class ETTask : INotifyCompletion
    {
        private bool mIsCompleted;
        private Exception mException;
        private Action mContinuation;

        public bool IsCompleted
        {
            get { return mIsCompleted; }
        }

        public ETTask GetAwaiter()
        {
            return this;
        }

        /// <summary>
        /// Rethrows the exception of a failed task into the awaiting method.
        /// </summary>
        public void GetResult()
        {
            if (mException != null)
            {
                ExceptionDispatchInfo.Capture(mException).Throw();
            }
        }

        /// <summary>
        /// If the task has already finished, the continuation runs at once instead of being stored,
        /// because SetResult will not be reached again.
        /// </summary>
        public void OnCompleted(Action continuation)
        {
            if (mIsCompleted)
            {
                continuation();
                return;
            }
            mContinuation = continuation;
        }

        public void SetResult()
        {
            mIsCompleted = true;
            // The continuation is taken and cleared before it is invoked, so the task keeps no
            // reference to it afterwards.
            var continuation = mContinuation;
            mContinuation = null;
            continuation?.Invoke();
        }

        public void SetException(Exception e)
        {
            // The exception is stored before completion, so GetResult, which the resumed method
            // calls, finds it and rethrows it.
            mException = e;
            SetResult();
        }

        /// <summary>
        /// 不等待，直接运行。An exception that reaches here is logged instead of being lost.
        /// </summary>
        public void Coroutine()
        {
            // Registering this continuation makes a failure visible: the exception is logged when
            // the task completes, or at once if it has already completed.
            OnCompleted(() =>
            {
                if (mException != null)
                {
                    Log.Error(mException);
                }
            });
        }
    }

    public struct ETAsyncTaskMethodBuilder
    {
        private ETTask mTask;

        public static ETAsyncTaskMethodBuilder Create()
        {
            return new ETAsyncTaskMethodBuilder() { mTask = new ETTask() };
        }

        public ETTask Task
        {
            get { return mTask; }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            // Runs the async method body synchronously up to its first await on an unfinished
            // task.
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
            mTask.SetResult();
        }

        public void SetException(Exception e)
        {
            mTask.SetException(e);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            // When the awaited task completes, re-entering MoveNext resumes the method.
            awaiter.OnCompleted(stateMachine.MoveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            awaiter.UnsafeOnCompleted(stateMachine.MoveNext);
        }
    }
}
