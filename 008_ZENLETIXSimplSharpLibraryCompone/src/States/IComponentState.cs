/*
 * State that can be updated from a text value and reset.
 */
using ZENLETIX.SimplSharp.Library.Components.Common;

namespace ZENLETIX.SimplSharp.Library.Components.States
{
    public interface IComponentState : IInitialize
    {
        void UpdateState(string value);
    }
}
