/*
 * Reads the Bluetooth interface "enabled" flag from parsed feedback, stores it in TcBar as 1 or 0,
 * and then raises TcBar's Bluetooth update.
 */
namespace VeldeTia.Connection
{
    using System;

    /// <summary>
    /// Class ProcessFeedback.
    /// </summary>
    public partial class ProcessFeedback
    {      
        #region AuxInput - Channel

        #endregion

        #region Interface
        /// <summary>
        /// Processes the interface bluetooth key.
        /// </summary>
        /// <param name="jObj">The j object.</param>
        public void ProcessInterfaceBluetoothKey(dynamic jObj)
        {
            if (TcBar.Debug) Crestron.SimplSharp.CrestronConsole.PrintLine("ProcessInterfaceBluetoothKey jObj: {0}\n", jObj);
            try
            {
                // If the enabled value is null, the stored state stays as it was and no update
                // fires.
                if (jObj["/api/interfaces/bluetooth"]["enabled"] != null)
                {
                    if ((bool)jObj["/api/interfaces/bluetooth"]["enabled"])
                        TcBar.AudioInputBluetoothEnable = 1;
                    else
                        TcBar.AudioInputBluetoothEnable = 0;
                   // This runs after the value is assigned, so anything reacting to the update
                   // sees the new state.
                   TcBar.TriggerInterfaceBluetoothUpdate();
                }
                
            }
            catch (Exception e)
            {
                // Errors are logged, not rethrown; a failed bool cast happens before assignment,
                // so the previous state is kept.
                Crestron.SimplSharp.CrestronConsole.PrintLine("ProcessInterfaceBluetoothKey e.message: {0}\n", e.Message);

            }
        }

       
        #endregion
    }
}
