/*
 * Preset UI2Dev_ using the inverted log10 curve, which also starts with ToMin off.
 */
namespace TalraTix;

public class UI2Vol() : UI2Dev_(CalcType_e.InvLog10);
