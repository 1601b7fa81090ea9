/*
 * Preset UI2Dev_ with a straight-line mapping between UI and device values.
 */
namespace TalraTix;

public class UI2DevLinear() : UI2Dev_(CalcType_e.Normal);
