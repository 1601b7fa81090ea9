/*
 * Holds one unit of queued work: an argument, a callback that takes it as object, a label and its
 * creation time. Run invokes the callback and logs any exception instead of throwing it.
 */
using System;

namespace TalraTix {
    public class job_ {
        public readonly DateTime Created;
        public readonly object args;
        public readonly Action<object> callback;
        public readonly string msg;

        public job_(object args, Action<object> callback, string msg) {
            Created = AM.Now;
            this.args = args;
            this.callback = callback;
            this.msg = msg;
        }

        public void Run() {
            try {
                callback(args);
            }
            catch (Exception e) {
                AM.Ex(e, $"job.Run():{msg}");
            }
        }

        /// <summary>
        /// Wraps a typed callback with a cast from object.
        /// </summary>
        public static job_ Create<T>(T args, Action<T> callback, string msg)
            => new job_(args, o => callback((T)o), msg);
    }
}
