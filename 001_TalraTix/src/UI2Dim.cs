/*
 * Preset UI2Dev_ using the log10 curve between UI and device values.
 */
namespace TalraTix;

public class UI2Dim() : UI2Dev_(CalcType_e.Log10);
