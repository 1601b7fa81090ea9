/*
 * Groups three SigArr lists holding the D, A and S signals of one direction. They are reached
 * through DAS by index, or by SigType_e cast to int.
 */
using System.Linq;

namespace TalraTix
{
    public class SigDas
    {
        public readonly SigArr D;

        public readonly SigArr A;

        public readonly SigArr S;

        public readonly SigArr[] DAS;

        public readonly bool IsInput;

		public SigArr this[SigType_e sType] => DAS[(int)sType];

		public SigArr this[int dasIX] => DAS[dasIX];

        public int Count => D.Count + A.Count + S.Count;

        public SigDas(bool isInput = false)
        {
            IsInput = isInput;

            D = new SigArr();

            A = new SigArr();

            S = new SigArr();

            DAS = [D, A, S];
        }

        public SigArr.Item GetSigXS(int dasIx, int sigIx, object own, string msg) => DAS[dasIx].Items.Get(sigIx, own, msg);

		public bool Contains(ISig2 sig) => DAS[(int)sig.SigType].Contains(sig);

		public bool TryAdd(ISig2 sig)
        {
            // Rejects null with false. A signal still on its default bind gets SetBindNOP before
            // it is filed by its SigType, even if the add then fails as a duplicate.
            if (sig == null)
                return false;
            if (sig.IsDefaultBind())
                sig.SetBindNOP();
            return DAS[(int)sig.SigType].TryAdd(sig);
        }

        public void Refresh()
        {
        }
    }
}
