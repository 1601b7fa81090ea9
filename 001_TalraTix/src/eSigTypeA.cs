/*
 * Signal types with NA fixed at 0, so Bool=1, UShort=2 and String=3.
 */
using System;

public enum eSigTypeA { NA = 0, Bool, UShort, String }
