/*
 * Carries the group, name (Label) and value of a changed parameter to event handlers.
 */
using System;

namespace GalbeVo;

public class FieldUpdatedEventArgs : EventArgs
{
    public string Label { get; set; } = "";
    public string Value { get; set; } = "";

    public string Group { get; set; } = "";
}
