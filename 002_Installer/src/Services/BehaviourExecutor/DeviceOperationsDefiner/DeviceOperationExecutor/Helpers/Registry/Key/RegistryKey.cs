/*
 * Wraps one subkey path under a fixed hive and view, and reads, writes, creates and deletes that
 * key and its values. No handle is kept between calls: each call opens the base key through
 * GetRootHive and the subkey through GetSubKey and disposes them, so every method sees the
 * registry as it is at that moment. Create, delete and value-delete check existence first and run
 * the registry work on the thread pool, and SetEntryValueAsync creates a missing key before
 * writing. Reads check name, presence and kind before converting, and GetExistingEntries turns
 * each value into a typed RegistryEntry through GetEntryWithExistingValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Entry;
using Microsoft.Win32;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Key
{
    public abstract class RegistryKey
    {
        /// <summary>
        /// Translates the nested RegistryView into the Win32 one for OpenBaseKey; all three
        /// declared members are mapped, so the lookup in GetRootHive finds any of them.
        /// </summary>
        private readonly Dictionary<RegistryView, Microsoft.Win32.RegistryView> _registryViewAssignments = new Dictionary<RegistryView, Microsoft.Win32.RegistryView>
        {
            { RegistryView.Default, Microsoft.Win32.RegistryView.Default },
            { RegistryView.Registry32Bit, Microsoft.Win32.RegistryView.Registry32 },
            { RegistryView.Registry64Bit, Microsoft.Win32.RegistryView.Registry64 },
        };

        /// <summary>
        /// Short hive names used by ToString; only these three hives have one, and GetHiveAsStr
        /// throws NotSupportedException for any other hive.
        /// </summary>
        private readonly Dictionary<Microsoft.Win32.RegistryHive, string> _hiveNames = new Dictionary<Microsoft.Win32.RegistryHive, string>()
        {
            { Microsoft.Win32.RegistryHive.LocalMachine, "HKLM" },
            { Microsoft.Win32.RegistryHive.CurrentUser, "HKCU" },
            { Microsoft.Win32.RegistryHive.ClassesRoot, "HKCR" }
        };

        protected RegistryKey(string subKey, Microsoft.Win32.RegistryHive regHive, RegistryView regView)
        {
            RegHive = regHive;
            RegView = regView;
            SubKeyName = subKey;
        }

        /// <summary>
        /// The key's own view choice, mapped to Microsoft.Win32.RegistryView through
        /// _registryViewAssignments; Registry32Bit and Registry64Bit select the 32-bit or 64-bit
        /// registry view on 64-bit Windows.
        /// </summary>
        public enum RegistryView
        {
            Default,
            Registry32Bit,
            Registry64Bit
        }

        /// <summary>
        /// Opens the subkey read-only and reports whether it opened; each read of this property
        /// opens both handles afresh.
        /// </summary>
        public bool Exists
        {
            get
            {
                using var rootHive = this.GetRootHive();
                using var subKey = rootHive.OpenSubKey(this.SubKeyName);

                return subKey != null;
            }
        }

        public string SubKeyName { get; }

        protected Microsoft.Win32.RegistryHive RegHive { get; }

        protected RegistryView RegView { get; }

        /// <summary>
        /// Does nothing when the path is empty or the key already exists; CreateSubKey also creates
        /// any missing parent keys, and the returned handle is disposed at once because only the
        /// key's creation matters here.
        /// </summary>
        public async Task CreateAsync()
        {
            if (string.IsNullOrEmpty(this.SubKeyName) || this.Exists)
            {
                return;
            }

            await Task.Run(() =>
            {
                using var rootHive = this.GetRootHive();
                rootHive.CreateSubKey(this.SubKeyName).Dispose();
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// A no-op for an empty path or a missing key; DeleteSubKeyTree removes the key together
        /// with all its subkeys and values.
        /// </summary>
        public async Task DeleteAsync()
        {
            if (string.IsNullOrEmpty(this.SubKeyName) || !this.Exists)
            {
                return;
            }

            await Task.Run(() =>
            {
                using var rootHive = this.GetRootHive();
                rootHive.DeleteSubKeyTree(this.SubKeyName);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns quietly for an empty name or a value that is not there, but EntryExists throws
        /// InvalidOperationException when the key itself is missing.
        /// </summary>
        public async Task DeleteEntryAsync(string entryName)
        {
            if (string.IsNullOrEmpty(entryName) || !this.EntryExists(entryName))
            {
                return;
            }

            await Task.Run(() =>
            {
                using var subKey = this.GetSubKey();

                // The key can vanish between the existence check and this task, so a null handle
                // ends the call without error.
                if (subKey == null)
                {
                    return;
                }

                subKey.DeleteValue(entryName);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// A null entry throws; otherwise only its name is used, through the string overload.
        /// </summary>
        public Task DeleteEntryAsync(RegistryEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            return this.DeleteEntryAsync(entry.EntryName);
        }

        /// <summary>
        /// A missing key is created first, so a value can be written to a new path in one call.
        /// </summary>
        public async Task SetEntryValueAsync(RegistryEntry entryToSet)
        {
            if (!this.Exists)
            {
                await this.CreateAsync().ConfigureAwait(false);
            }

            using var subKey = this.GetSubKey();

            if (subKey == null)
            {
                throw new InvalidOperationException("Cannot set entry value. The SubKey is NULL. RegistryEntry = " + (entryToSet?.ToString() ?? "NULL"));
            }

            // Only string and DWORD entries are written; a BinaryRegistryEntry, any other subtype
            // and a null entry (type patterns never match null) fall to the default and throw
            // ArgumentException.
            switch (entryToSet)
            {
                case StringRegistryEntry entry:
                    subKey.SetValue(entry.EntryName, entry.EntryValue, RegistryValueKind.String);
                    break;
                case DwordRegistryEntry dwordEntry:
                    subKey.SetValue(dwordEntry.EntryName, dwordEntry.EntryValue, RegistryValueKind.DWord);
                    break;
                default:
                    throw new ArgumentException("Unsupported registry entry type");
            }
        }

        /// <summary>
        /// Gives false for a missing key instead of throwing, and true only when the key holds at
        /// least one value.
        /// </summary>
        public bool ContainsAnyEntries()
        {
            using var subKey = this.GetSubKey();

            return this.Exists && (subKey?.GetValueNames().Any() ?? false);
        }

        /// <summary>
        /// Unlike ContainsAnyEntries, a missing key throws InvalidOperationException here instead
        /// of giving false.
        /// </summary>
        public bool EntryExists(string entryName)
        {
            using var subKey = this.GetSubKey();

            if (subKey == null)
            {
                throw new InvalidOperationException("The SubKey for " + entryName + " is NULL.");
            }

            // Value names are compared whole and, as in the registry, without regard to case.
            return this.Exists && subKey.GetValueNames().Any(entry => entry.Equals(entryName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A null entry gives false, but a non-null one on a missing key still throws through the
        /// string overload.
        /// </summary>
        public bool EntryExists(RegistryEntry entry)
        {
            if (entry == null)
            {
                return false;
            }

            return this.EntryExists(entry.EntryName);
        }

        /// <summary>
        /// Checks run in order: a missing key or empty name, then an absent value, then a value
        /// whose kind is not String, each throwing RegistryEntryException; only after all three is
        /// the value converted.
        /// </summary>
        public string GetStringEntry(string entryName)
        {
            this.VerifyEntryName(entryName);

            using var subKey = this.GetSubKey();

            // A missing key is rejected by VerifyEntryName before this, so subKey is not null
            // here unless the key is deleted in between.
            var value = subKey.GetValue(entryName);

            VerifyEntryValue(entryName, value);
            this.VerifyEntryType(entryName, RegistryValueKind.String);

            // Converted with invariant culture; the fallback keeps the result non-null.
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        /// <summary>
        /// Same order of checks as GetStringEntry, but the value's kind must be DWord, so the
        /// conversion receives a 32-bit registry integer.
        /// </summary>
        public int GetDwordEntry(string entryName)
        {
            this.VerifyEntryName(entryName);

            using var subKey = this.GetSubKey();

            var value = subKey?.GetValue(entryName);

            VerifyEntryValue(entryName, value);
            this.VerifyEntryType(entryName, RegistryValueKind.DWord);

            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds a typed entry from the value's stored kind: DWord, String and Binary map to the
        /// three entry types, and any other kind, such as ExpandString, MultiString or QWord,
        /// throws NotSupportedException.
        /// </summary>
        public RegistryEntry GetEntryWithExistingValue(string entryName)
        {
            using var subKey = this.GetSubKey();

            if (subKey == null)
            {
                throw new InvalidOperationException("The SubKey for " + entryName + " is NULL.");
            }

            switch (subKey.GetValueKind(entryName))
            {
                case RegistryValueKind.DWord:
                    var dwValue = subKey.GetValue(entryName);

                    // GetValue gives null when the named value is not there, which is reported as
                    // a read failure for that entry.
                    if (dwValue == null)
                    {
                        throw new RegistryEntryException("Cannot read registry entry value for: " + entryName);
                    }

                    return new DwordRegistryEntry(entryName, Convert.ToInt32(dwValue, CultureInfo.InvariantCulture));

                case RegistryValueKind.String:
                    var strValue = subKey.GetValue(entryName);

                    if (strValue == null)
                    {
                        throw new RegistryEntryException("Cannot read registry entry value for: " + entryName);
                    }

                    return new StringRegistryEntry(entryName, strValue.ToString() ?? string.Empty);

                case RegistryValueKind.Binary:
                    var binValue = subKey.GetValue(entryName);

                    if (binValue == null)
                    {
                        throw new RegistryEntryException("Cannot read registry entry value for: " + entryName);
                    }

                    // Binary registry values are returned as byte[], so the cast matches this
                    // kind.
                    return new BinaryRegistryEntry(entryName, (byte[])binValue);

                default:
                    throw new NotSupportedException("Unsupported registry entry type");
            }
        }

        /// <summary>
        /// Gives an empty list for a missing key, otherwise one entry per value name in the order
        /// the registry lists them; a single value of an unsupported kind makes the whole call
        /// throw NotSupportedException.
        /// </summary>
        public IList<RegistryEntry> GetExistingEntries()
        {
            using var subKey = this.GetSubKey();

            var entries = new List<RegistryEntry>();

            if (subKey == null)
            {
                return entries;
            }

            foreach (var entryName in subKey.GetValueNames())
            {
                var entry = this.GetEntryWithExistingValue(entryName);

                entries.Add(entry);
            }

            return entries;
        }

        /// <summary>
        /// e.g. an HKeyLocalMachineKey for SOFTWARE\Example prints HKLM\SOFTWARE\Example; a hive
        /// without a short name throws from GetHiveAsStr.
        /// </summary>
        public override string ToString()
        {
            return this.GetHiveAsStr() + @"\" + this.SubKeyName;
        }

        public string GetHiveAsStr()
        {
            if (!this._hiveNames.ContainsKey(this.RegHive))
            {
                throw new NotSupportedException("Unable to get registry hive name");
            }

            return this._hiveNames[this.RegHive];
        }

        /// <summary>
        /// A null from GetValue is treated as the value not being there.
        /// </summary>
        private static void VerifyEntryValue(string entryName, object entryValue)
        {
            if (entryValue == null)
            {
                throw new RegistryEntryException($"Entry '{entryName}' not found.");
            }
        }

        /// <summary>
        /// A missing key and an empty name give the same "not found" exception; the handle serves
        /// only this check and is disposed.
        /// </summary>
        private void VerifyEntryName(string entryName)
        {
            using var subKey = this.GetSubKey();

            if(subKey == null || string.IsNullOrEmpty(entryName))
            {
                throw new RegistryEntryException($"Entry '{entryName}' not found.");
            }
        }

        /// <summary>
        /// Reads the kind through a fresh handle and throws RegistryEntryException when the key is
        /// gone or the kind differs from the expected one.
        /// </summary>
        private void VerifyEntryType(string entryName, RegistryValueKind expectedEntryType)
        {
            using var subKey = this.GetSubKey();

            if (subKey == null || subKey.GetValueKind(entryName) != expectedEntryType)
            {
                throw new RegistryEntryException($"The '{entryName}' entry is not a string type.");
            }
        }

        /// <summary>
        /// The caller owns the returned base key and must dispose it.
        /// </summary>
        private Microsoft.Win32.RegistryKey GetRootHive()
        {
            return Microsoft.Win32.RegistryKey.OpenBaseKey(this.RegHive, this._registryViewAssignments[this.RegView]);
        }

        /// <summary>
        /// Opens the subkey writable so SetValue and DeleteValue work on it, and gives null when
        /// the subkey is missing; the base key is closed here, while the caller owns and disposes
        /// the returned subkey handle.
        /// </summary>
        private Microsoft.Win32.RegistryKey GetSubKey()
        {
            using var rootHive = this.GetRootHive();

            return rootHive?.OpenSubKey(this.SubKeyName, true);
        }
    }
}
