/*
 * Keeps a map from bridge address to the user name the bridge issued, stored on disk as key=value
 * text lines. SetCacheFile chooses the file and reloads it. GetUserName either serves a cached
 * name, handing it to the client, or asks the bridge to create one and then writes the file.
 * LoadCache, SaveCache and ClearCache move the map between memory and disk. cacheLock guards the
 * dictionary swaps in LoadCache and ClearCache, removals, and the whole lookup-or-create in
 * GetUserName.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;

namespace pelvaVia
{
    static class UserCache
    {
        static UserCache()
        {
            logSource = "PhilipsHue/UserName";
            cacheFilePath = "";
            cacheLock = new CCriticalSection();
            entries = new Dictionary<string, string>();
            IsLoaded = false;
        }
        private static string logSource;
        private static string cacheFilePath;
        public static void SetCacheFile(string path)
        {
            bool changed = false;
            cacheLock.Enter();

            try
            {
                if (cacheFilePath != path)
                {
                    cacheFilePath = path;
                    changed = true;
                }
            }
            catch (Exception ex)
            {
                DiagnosticLog.Error(logSource, "Initialise", "CriticalSection early termination! {0}", new object[] {ex.Message});
            }
            finally
            {
                cacheLock.Leave();
            }
            // A reload happens only when the path actually changed. If the new file cannot be
            // read, the previous entries are dropped rather than kept under the new path.
            if (changed && !LoadCache())
            {
                ClearCache();
            }
        }
        public static bool LoadCache()
        {
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            try
            {
                using (var stream = new FileStream(cacheFilePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        while (!reader.EndOfStream)
                        {
                            // Splitting on every '=' means a line such as a=b=c gives three parts
                            // and is skipped, as are blank lines; a repeated key keeps its last
                            // value.
                            string[] parts = reader.ReadLine().Split('=');
                            if (parts.Length == 2)
                            {
                                loaded[parts[0].Trim()] = parts[1].Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DiagnosticLog.Error(logSource, "ReadCache", "ReadCache Error {0}", new object[] {ex.Message});
                return false;
            }
            // The file is parsed into a separate dictionary first and swapped in under the lock
            // only on success, so a read error leaves the current entries untouched.
            cacheLock.Enter();
            try
            {
                entries = loaded;
            }
            catch (Exception ex)
            {
                DiagnosticLog.Error(logSource, "ReadCache", "CriticalSection early termination! {0}", new object[] {ex.Message});
            }
            finally
            {
                cacheLock.Leave();
            }
            return true;        }
        public static bool SaveCache()
        {
            Dictionary<string, string> snapshot = new Dictionary<string, string>();
            foreach(var key in entries.Keys)
            {
                snapshot[key] = entries[key];
            }

            try
            {
                if(!Directory.Exists(Path.GetDirectoryName(cacheFilePath))) {Directory.CreateDirectory(Path.GetDirectoryName(cacheFilePath));}
                // FileMode.Create truncates any existing file, so afterwards the file holds
                // exactly the snapshot taken above.
                using(var stream = new FileStream(cacheFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using(var writer = new StreamWriter(stream))
                    {
                        foreach(var key in snapshot.Keys)
                        {
                            writer.WriteLine(string.Format("{0}={1}", key, snapshot[key]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DiagnosticLog.Error(logSource, "WriteCache", "WriteCache Error {0}", new object[] {ex.Message});
                return false;
            }
            return true;        }
        public static void RemoveEntry(string key)
        {
            cacheLock.Enter();
            try
            {
                entries.Remove(key);
            }
            catch (Exception ex)
            {
                DiagnosticLog.Error(logSource, "ClearEntryFromCache", "CriticalSection early termination! {0}", new object[] {ex.Message});
            }
            finally
            {
                cacheLock.Leave();
            }
        }
        public static void AddEntry(string key, string value)
        {
            // Both key and value are trimmed, matching how LoadCache stores lines read from the
            // file.
            entries[key.Trim()] = value.Trim();        }
        private static CCriticalSection cacheLock;
        private static Dictionary<string, string> entries;
        public static bool IsLoaded;
        public static void ClearCache()
        {
            cacheLock.Enter();
            try
            {
                // A new dictionary is assigned rather than emptying the old one, so any earlier
                // reference to the old dictionary keeps its contents.
                var empty = new Dictionary<string, string>();
                entries = empty;
            }
            catch (Exception ex)
            {
                DiagnosticLog.Error(logSource, "ClearCache", "CriticalSection early termination! {0}", new object[] {ex.Message});
            }
            finally
            {
                cacheLock.Leave();
            }
        }
        public static string GetUserName(HueHttpsClient client)
        {
            // The lock is held across the lookup, the CreateUser call and the save, so concurrent
            // callers for any bridge wait for one another.
            cacheLock.Enter();
            try
            {
                if (entries.ContainsKey(client.BridgeAddress))
                {
                    DiagnosticLog.Info(logSource, "GetUserName", "Username retrieved from hue.cache", new object[0]);
                    // On a cache hit the client is given the stored key directly, with no request
                    // to the bridge.
                    client.SetApplicationKey(entries[client.BridgeAddress.Trim()]);
                    return entries[client.BridgeAddress.Trim()];
                }

                string userName;
                int errorCode;
                // On success the new name is cached and written to disk at once. On failure the
                // error code is logged and control falls through to return null.
                if (client.CreateUser(out userName, out errorCode))
                {
                    AddEntry(client.BridgeAddress, userName);
                    SaveCache();
                    return userName;
                }
                else
                {
                    DiagnosticLog.Error(logSource, "GetUserName", "CreateUser failed [{0}]", new object[] {errorCode});
                }
            }
            catch (Exception ex)
            {
                DiagnosticLog.Error(logSource, "GetUserName", "CriticalSection early termination! {0}", new object[] {ex.Message});
            }
            finally
            {
                cacheLock.Leave();
            }
            // Reached after a CreateUser failure or any exception inside the locked block.
            return null;
        }
    }
}
