/*
 * Keeps process-wide static maps: accounts keyed by integer id and device settings keyed by
 * username. Handlers subscribe to device-added and device-removed events through add and remove
 * methods that update the delegate fields lock-free. RegisterDevice raises the added event.
 * RemoveAccount raises the removed event for each of the account's devices that it actually
 * deletes, then drops the account itself.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

using Zenvatix.SimplSharp.Nanoleaf;

namespace midaLio
{
    /// <summary>
    /// Account and device mapping
    /// </summary>
    internal static class NanoleafDeviceRegistry
    {
        //account and device dictionaries
        private static IDictionary<int, NanoleafAccount> accounts = new Dictionary<int, NanoleafAccount>();
        /// <summary>
        /// Keyed by GetUsername(). Registering a device with an existing username replaces the old
        /// entry and raises the added event again.
        /// </summary>
        private static IDictionary<string, BridgeSettings> devices = new Dictionary<string, BridgeSettings>();
        

        #region Controller Events

        //device mapping events
        private static EventHandler<BridgeSettings> deviceAdded;
        private static EventHandler<BridgeSettings> deviceRemoved;
        /// <summary>
        /// Copies the field to a local before the null check, so a handler removed on another
        /// thread cannot turn the invoked delegate into null mid-call. The sender is null because
        /// the class is static.
        /// </summary>
        private static void RaiseDeviceAdded(BridgeSettings device)
        {
            var eh = deviceAdded;

            eh?.Invoke(null, device);
        }
        private static void RaiseDeviceRemoved(BridgeSettings device)
        {
            var eh = deviceRemoved;

            eh?.Invoke(null, device);
        }

        /// <summary>
        /// Lock-free subscribe: reads the current delegate and builds a combined one.
        /// CompareExchange publishes the result only if the field still holds the value that was
        /// read; otherwise another thread changed it, and the loop retries. The other three handler
        /// methods use the same loop.
        /// </summary>
        public static void AddDeviceAddedHandler(EventHandler<BridgeSettings> handler)
        {
            EventHandler<BridgeSettings> originalDelegate, delegate2;
            do
            {
                originalDelegate = deviceAdded;
                delegate2 = (EventHandler<BridgeSettings>)Delegate.Combine(originalDelegate, handler);
            } while (Interlocked.CompareExchange(ref deviceAdded, delegate2, originalDelegate) != originalDelegate);
        }
        /// <summary>
        /// Delegate.Remove takes out the last matching occurrence. Removing a handler that was
        /// never added leaves the delegate unchanged.
        /// </summary>
        public static void RemoveDeviceAddedHandler(EventHandler<BridgeSettings> handler)
        {
            EventHandler<BridgeSettings> originalDelegate, delegate2;
            do
            {
                originalDelegate = deviceAdded;
                delegate2 = (EventHandler<BridgeSettings>)Delegate.Remove(originalDelegate, handler);
            } while (Interlocked.CompareExchange(ref deviceAdded, delegate2, originalDelegate) != originalDelegate);
        }

        public static void AddDeviceRemovedHandler(EventHandler<BridgeSettings> handler)
        {
            EventHandler<BridgeSettings> originalDelegate, delegate2;
            do
            {
                originalDelegate = deviceRemoved;
                delegate2 = (EventHandler<BridgeSettings>)Delegate.Combine(originalDelegate, handler);
            } while (Interlocked.CompareExchange(ref deviceRemoved, delegate2, originalDelegate) != originalDelegate);
        }
        public static void RemoveDeviceRemovedHandler(EventHandler<BridgeSettings> handler)
        {
            EventHandler<BridgeSettings> originalDelegate, delegate2;
            do
            {
                originalDelegate = deviceRemoved;
                delegate2 = (EventHandler<BridgeSettings>)Delegate.Remove(originalDelegate, handler);
            } while (Interlocked.CompareExchange(ref deviceRemoved, delegate2, originalDelegate) != originalDelegate);
        }


        #endregion

        
        //account ID
        public static void RegisterAccount(NanoleafAccount account)
        {
            // The key is GetAccountId() cast to int. A later account with the same id replaces the
            // earlier one without raising any event.
            NanoleafDeviceRegistry.accounts[(int)account.GetAccountId()] = account;
        }
        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public static NanoleafAccount GetAccount(int accountId)
        {
            NanoleafAccount account;
            NanoleafDeviceRegistry.accounts.TryGetValue(accountId, out account);
            return account;
        }
        public static bool IsAccountLicensed(int accountId)
        {
            var account = NanoleafDeviceRegistry.GetAccount(accountId);
            // An id with no registered account counts as unlicensed.
            return account != null && account.IsLicenced();
        }

        public static void RegisterDevice(BridgeSettings device)
        {
            // Null devices and devices without a username are ignored silently, and no event is
            // raised.
            if (device != null && !string.IsNullOrEmpty(device.GetUsername()))
            {
                NanoleafDeviceRegistry.devices[device.GetUsername()] = device;
                NanoleafDeviceRegistry.RaiseDeviceAdded(device);
            }
        }
        /// <summary>
        /// Returns null when the key is absent. Keys match exactly under the dictionary's default
        /// ordinal, case-sensitive comparer; a null key throws.
        /// </summary>
        public static BridgeSettings FindDevice(string key)
        {
            BridgeSettings device;
            NanoleafDeviceRegistry.devices.TryGetValue(key, out device);
            return device;
        }
        public static void RemoveDevice(string key)
        {
            BridgeSettings device;
            NanoleafDeviceRegistry.devices.TryGetValue(key.ToUpper(), out device);
            if (device != null)
            {
                NanoleafDeviceRegistry.RaiseDeviceAdded(device);
            }
        }
        public static bool ContainsDevice(string key)
        {
            return NanoleafDeviceRegistry.devices.ContainsKey(key);
        }

        public static bool HasDeviceNamed(string deviceName)
        {
            // Matches on GetHost() compared with the given string.
            return NanoleafDeviceRegistry.devices.Values.Any(e => e.GetHost() == deviceName);
        }
        public static BridgeSettings LookupDevice(string key)
        {
            BridgeSettings device;
            NanoleafDeviceRegistry.devices.TryGetValue(key, out device);
            return device;
        }
        public static List<BridgeSettings> GetDevicesForAccount(int accountId)
        {
            return NanoleafDeviceRegistry.devices.Values.Where(g => g.GetTimeout() == accountId).ToList();
        }

        /// <summary>
        /// Removes all device mappings of an account
        /// </summary>
        /// <param name="accountId"></param>
        public static void RemoveAccount(int accountId)
        {
            // GetDevicesForAccount returns a ToList copy, so RemoveDevices can delete from the
            // dictionary while looping without changing the collection being iterated. Devices go
            // first, then the account entry.
            NanoleafDeviceRegistry.RemoveDevices(NanoleafDeviceRegistry.GetDevicesForAccount(accountId));
            NanoleafDeviceRegistry.accounts.Remove(accountId);
        }

        private static void RemoveDevices(List<BridgeSettings> deviceList)
        {
            foreach (var device in deviceList)
            {
                // Remove returns false if the username is already gone, so no removed event fires
                // twice for the same entry.
                if (NanoleafDeviceRegistry.devices.Remove(device.GetUsername()))
                {
                    NanoleafDeviceRegistry.RaiseDeviceRemoved(device);
                }
            }
        }
    }
}
