using System;
using System.Text;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public class LuaTask : ILuaTask
    {
        public event TaskEventHandler? TaskCompleted;
        protected virtual void OnTaskCompleted(LuaTaskEventArgs args)
        {
            TaskCompleted?.Invoke(this, args);
        }
        public object? Result { get; private set; }
        public bool Complete { get; set; } = false;
        public bool Failed { get; set; } = false;

        public LuaEngine Engine { get; }

        public string? ExceptionMessage { get; set; }
        public Task? Task { get; set; }

        public LuaTask(ILuaEngine engine)
        {
            // Throws InvalidCastException if the engine is not a LuaEngine.
            Engine = (LuaEngine)engine;
        }

        public void AddEvent(string eventName, string luaFunctionName)
        {
            // Only the "complete" event name is recognised, in any letter case. Any other name is
            // ignored.
            if (eventName.ToLower() == "complete")
            {
                // If the work has already finished, the event has already fired, so the callback
                // runs here with the stored outcome. Its Succeed is true only when the run did
                // not fail.
                if (this.Complete)
                {
                    ExecuteOnLua(luaFunctionName, this, new LuaTaskEventArgs() { Succeed = !this.Failed, Result = this.Result, ExceptionMessage = this.ExceptionMessage });
                }
                this.TaskCompleted += (sender, args) => ExecuteOnLua(luaFunctionName, sender, args);
            }
        }

        private void ExecuteOnLua(string functionName, object? sender, object? args)
        {
            // The script function receives the task and the event args as its two arguments.
            Engine.Call(functionName, new object?[] { sender, args });
        }

        public async Task Run<T>(Task<T> task)
        {
            try
            {
                Result = await task;
                // Complete is set before the event is raised, so handlers, and AddEvent calls made
                // from them, see the finished state.
                Complete = true;
                this.OnTaskCompleted(new LuaTaskEventArgs() { Succeed = true, Result = this.Result, ExceptionMessage = string.Empty });

            }
            // Only the awaited task's failure is caught: a handler that throws after Complete is
            // set does not mark the task failed nor raise the event again.
            catch (Exception ex) when (!Complete)
            {
                Complete = true;
                this.Failed = true;
                this.ExceptionMessage = ex.Message;
                this.OnTaskCompleted(new LuaTaskEventArgs() { Succeed = false, Result = null, ExceptionMessage = this.ExceptionMessage });
            }
        }

        public async Task Run(Task task)
        {
            this.Task = task;
            try
            {
                await task;
                Complete = true;
                this.OnTaskCompleted(new LuaTaskEventArgs() { Succeed = true, Result = null, ExceptionMessage = string.Empty });
            }
            catch (Exception ex) when (!Complete)
            {
                this.LogError(ex, "Error while running Lua task.");
                // A failure still counts as complete. Failed and ExceptionMessage tell it apart,
                // and the event args report Succeed as false.
                Complete = true;
                this.Failed = true;
                this.ExceptionMessage = ex.Message;
                this.OnTaskCompleted(new LuaTaskEventArgs() { Succeed = false, Result = null, ExceptionMessage = this.ExceptionMessage });
            }
        }

        /// <summary>
        /// Starts the run without awaiting it, so the caller gets the wrapper at once. Run catches
        /// the task's exceptions, so the discarded task does not end faulted because of them.
        /// </summary>
        public static LuaTask RunAsLuaTask<T>(Task<T> task, LuaEngine luaEngine)
        {
            LuaTask ret = new LuaTask(luaEngine);
            _ = ret.Run(task);
            return ret;
        }
        public static LuaTask RunAsLuaTask(Task task, LuaEngine luaEngine)
        {
            LuaTask ret = new LuaTask(luaEngine);
            _ = ret.Run(task);
            return ret;
        }
        
    

        /// <summary>
        /// Runs the script on this task's engine: the task completes (TaskCompleted) with the
        /// script's first result, which is returned as T (null when it is no T).
        /// </summary>
        public async Task<T?> StartAsync<T>(IServerConnector connector, string luaScript) where T : class
        {
            await Run(FirstResultAsync(luaScript));
            return Result as T;
        }

        private async Task<object?> FirstResultAsync(string luaScript)
        {
            var results = await Engine.Execute(Encoding.UTF8.GetBytes(luaScript), "LuaScript", true);
            return results != null && results.Length > 0 ? results[0] : null;
        }
    }
}
