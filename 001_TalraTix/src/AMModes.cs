/*
 * Mode values Unknown=0, Windows=1, Simpl=2, SimplPro=3; Cres4 is an alias of SimplPro, so it is
 * also 3.
 */
namespace TalraTix
{
    public enum AMModes { Unknown, Windows, Simpl, SimplPro, Cres4 = SimplPro }
}
