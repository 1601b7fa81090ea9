/*
 * Holds the system's configuration as groups of named string values and raises FieldUpdated
 * whenever a stored value is added or changed. RegisterParameter declares a parameter with its
 * default value. UpdateParameter changes only parameters that were declared.
 * RestoreSystemParameters feeds a whole loaded Parameters set through UpdateParameter. Every
 * group, name and value is trimmed and HTML-encoded before it is compared or stored, and both
 * writers take the same lock around the shared dictionary, so registration and updates never
 * interleave.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Serilog;

namespace GalbeVo;

public class DataManager
{
    private readonly ILogger _classLogger;
    private readonly Parameters _systemParameters = new();
    /// <summary>
    /// Guards _systemParameters in RegisterParameter and UpdateParameter; FieldUpdated handlers run
    /// while this lock is held.
    /// </summary>
    private readonly object _registerCountLock = new();

    public DataManager(ILogger classLogger)
    {
        _classLogger = classLogger.ForContext<DataManager>();
        _classLogger.Debug("DataManager initialized");
    }

    public event EventHandler<FieldUpdatedEventArgs>? FieldUpdated;

    /// <summary>
    /// Returns a deep copy made by serializing to JSON and parsing it back, so a caller that edits
    /// the result leaves the stored parameters unchanged.
    /// </summary>
    public Parameters SystemParameters() => Parameters.FromString(_systemParameters.ToString());

    /// <summary>
    /// HTML-encodes text, so that, for example, 'a&amp;b' is stored and compared as 'a&amp;amp;b'.
    /// </summary>
    private string EncodeString(string input) => WebUtility.HtmlEncode(input);

    /// <summary>
    /// Declares a parameter and its default value. If the group and name are already stored, the
    /// stored value is kept. A call with the same value returns without an event. A call with a
    /// different value raises FieldUpdated carrying the stored value instead of the new one.
    /// Otherwise the name is added to its group, which is created when needed, and FieldUpdated
    /// reports the new value.
    /// </summary>
    public void RegisterParameter(string group, string name, string value)
    {
        _classLogger.Debug("Registering Parameter, [{Group}]:[{Name}]=[{Value}]", group, name, value);
        lock (_registerCountLock)
        {
            group = EncodeString(group.Trim());
            name = EncodeString(name.Trim());
            value = EncodeString(value.Trim());
            // The lookup runs on the encoded strings, because those are the keys stored below.
            var storedValue = GroupNamePairExists(group, name);
            if (storedValue != null)
            {
                if (storedValue == value)
                {
                    _classLogger.Debug(
                        "Found stored parameter, [{Group}], [{Name}]. with same value [{NewValue}]. Skipping Update",
                        group, name, storedValue);
                    return;
                }

                _classLogger.Debug(
                    "Found stored parameter, [{Group}], [{Name}]. Updating from [{StoredValue}] to  [{NewValue}]", group,
                    name, storedValue, value);
                // From here on, the event below reports the value already stored, not the one
                // passed in.
                value = storedValue;
            }
            else
            {
                if (_systemParameters.ContainsKey(group))
                {
                    if (_systemParameters[group].ContainsKey(name))
                    {
                        _classLogger.Warning("this should never trigger");
                        _systemParameters[group][name] = value;
                    }
                    else
                    {
                        _classLogger.Debug("Adding parameter: [{Group}]:[{Name}]=[{Value}]", group, name, value);
                        _systemParameters[group].Add(name, value);
                    }
                }
                else
                {
                    _classLogger.Debug("Adding new parameter: [{Group}]:[{Name}]=[{Value}]", group, name, value);
                    var newParameters = new SortedDictionary<string, string>
                        { { name, value } };
                    _systemParameters.Add(group, newParameters);
                }
            }

            _classLogger.Verbose("Triggering Parameter Update [{Group}]:[{Name}]=[{Value}]", group, name, value);
            FieldUpdated?.Invoke(this, new FieldUpdatedEventArgs { Group = group, Label = name, Value = value });
        }
    }

    // Return true if a FIELD has been updated or the parameter does not exist
    public bool UpdateParameter(string group, string name, string value)
    {
        group = EncodeString(group.Trim());
        name = EncodeString(name.Trim());
        value = EncodeString(value.Trim());

        // Only an existing group and name can change. The value is replaced and the event is
        // raised inside the lock. An equal value returns false and raises no event.
        lock (_registerCountLock)
        {
            if (_systemParameters.TryGetValue(group, out var groupDict) && groupDict != null &&
                groupDict.TryGetValue(name, out var currentValue))
            {
                if (currentValue != value)
                {
                    _classLogger.Debug("Updating parameter [{Group}]:[{Name}] from [{OldValue}] to [{NewValue}]",
                        group, name, currentValue, value);
                    _systemParameters[group][name] = value;
                    FieldUpdated?.Invoke(this, new FieldUpdatedEventArgs { Group = group, Label = name, Value = value });
                    return true;
                }

                _classLogger.Debug("Parameter [{Group}]:[{Name}] already has value [{Value}]", group, name, value);
                return false;
            }
        }

        // Reached when the group or name isn't registered. Returning true makes
        // RestoreSystemParameters report a change, so its caller rewrites the file from the
        // registered parameters and the unknown entry drops out of it.
        _classLogger.Warning("Parameter [{Group}]:[{Name}] doesn't exist. Skipping update", group, name);

        /*
         * If a system parameter cannot be found it has to be ignored, otherwise the file
         * will just have a huge amount of parameters that do not correspond with the project
         */

        return true;
    }

    // Return the value if a GROUP + NAME combination has already been registered, otherwise null
    private string? GroupNamePairExists(string group, string name)
    {
        // Reads without locking; both callers already hold _registerCountLock.
        if (_systemParameters.TryGetValue(group, out var groupDict) && groupDict != null &&
            groupDict.TryGetValue(name, out var value))
        {
            return value;
        }

        return null;
    }

    private string AllFieldsJsonString()
    {
        // Serializes the live dictionary without indentation, unlike Parameters.ToString.
        return JsonConvert.SerializeObject(_systemParameters);
    }

    // Return true if some values changed
    public bool RestoreSystemParameters(Parameters newParameters)
    {
        var valuesChanged = false;
        foreach (var group in newParameters)
        {
            foreach (var field in group.Value)
            {
                // Uses |= so every field still reaches UpdateParameter after the first change. For
                // three fields returning false, true, false, the result is true and all three are
                // applied.
                valuesChanged |= UpdateParameter(group.Key, field.Key, field.Value);
            }
        }

        return valuesChanged;
    }
}
