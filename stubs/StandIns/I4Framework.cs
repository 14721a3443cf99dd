/*
 * Stand-in for I4Framework, the host program's framework: its folder, resources, message bus,
 * program-wide properties and system log, with only the members that RealtimeFund calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using I4Framework.Define;

namespace I4Framework.Define
{
    public enum MessageType
    {
        ToMain,
        FromMain,
    }

    public enum LogStatus
    {
        DEBUG,
    }
}

namespace I4Framework
{
    public static class Prop
    {
        /// <summary>
        /// The program's folder, ending in a separator so that file names can be appended.
        /// </summary>
        public static readonly string AppRootPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
    }

    public static class Func
    {
        private static readonly Dictionary<string, List<object>> messageTargets = new Dictionary<string, List<object>>();
        private static readonly ConcurrentDictionary<string, object> appCommonProperties = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// The running WPF application's resource of that key, else the fallback. Looked up on the
        /// application's thread, so any thread may ask.
        /// </summary>
        public static object GetResource(string key, object fallback)
        {
            Application app = Application.Current;
            if (app == null) return fallback;
            object value = app.Dispatcher.CheckAccess() ? app.TryFindResource(key) : app.Dispatcher.Invoke(() => app.TryFindResource(key));
            return value ?? fallback;
        }

        /// <summary>
        /// target receives, through its public OnFrameworkMessageEx(object, MessageType, object,
        /// object), every message sent to this group.
        /// </summary>
        public static void RegisterMessage(object target, string group)
        {
            lock (messageTargets)
            {
                List<object> targets;
                if (!messageTargets.TryGetValue(group, out targets))
                {
                    targets = new List<object>();
                    messageTargets[group] = targets;
                }
                if (!targets.Contains(target)) targets.Add(target);
            }
        }

        public static void UnRegisterMessage(object target, string group)
        {
            lock (messageTargets)
            {
                List<object> targets;
                if (messageTargets.TryGetValue(group, out targets)) targets.Remove(target);
            }
        }

        /// <summary>
        /// Calls OnFrameworkMessageEx on each object registered under the group, on this thread. A
        /// group "name -argument" goes to those registered under "name", who get the whole group.
        /// </summary>
        public static void SendMessage(object sender, MessageType type, object data, string group)
        {
            object[] targets;
            int argument = group.IndexOf(" -", StringComparison.Ordinal);
            string name = argument < 0 ? group : group.Substring(0, argument);
            lock (messageTargets)
            {
                List<object> list;
                if (!messageTargets.TryGetValue(name, out list)) return;
                targets = list.ToArray();
            }
            foreach (object target in targets)
            {
                var method = target.GetType().GetMethod("OnFrameworkMessageEx", new[] { typeof(object), typeof(MessageType), typeof(object), typeof(object) });
                if (method != null) method.Invoke(target, new object[] { sender, type, data, group });
            }
        }

        public static object GetAppCommonProperty(string key, object fallback)
        {
            object value;
            return appCommonProperties.TryGetValue(key, out value) ? value : fallback;
        }

        public static void SetAppCommonProperty(string key, object value)
        {
            appCommonProperties[key] = value;
        }

        public static void SystemLogger(LogStatus status, object sender, string message)
        {
            Trace.WriteLine("[" + status + "] " + (sender == null ? "" : sender.GetType().Name + ": ") + message);
        }
    }
}
