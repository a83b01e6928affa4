/*
 * Extension methods that turn an EnabledState into display text and into a running or not-running
 * flag. Values not listed in either switch fall back to the enum name and to false.
 */
namespace LorreTro.Manager.Interfaces
{
    public static class EnabledStateExt
    {

        /// <summary>
        /// Some labels differ from the enum names: Enabled shows as Running, Disabled as Off and
        /// Suspended as Saved.
        /// </summary>
        public static string AsString(this EnabledState status)
        {
            switch (status)
    	    {
                case EnabledState.Unknown: return "Unknown";
                case EnabledState.Enabled: return "Running";
                case EnabledState.Disabled: return "Off";
                case EnabledState.Paused: return "Paused";
                case EnabledState.Suspended: return "Saved";
                case EnabledState.Starting: return "Starting";
                case EnabledState.Snapshotting: return "Snapshotting";
                case EnabledState.Saving: return "Saving";
                case EnabledState.Stopping: return "Stopping";
                case EnabledState.Pausing: return "Pausing";
                case EnabledState.Resuming: return "Resuming";
                default:
                    return status.ToString();
	    }
        }


        /// <summary>
        /// Counts a VM as running while it is Enabled or moving into or out of that state
        /// (Starting, Stopping or Resuming). Paused, Suspended and the pausing, saving and
        /// snapshotting states count as not running.
        /// </summary>
        public static bool IsRunning(this EnabledState status)
        {
            switch (status)
            {
                case EnabledState.Unknown: return false;
                case EnabledState.Enabled: return true;
                case EnabledState.Disabled: return false;
                case EnabledState.Paused:   return false;
                case EnabledState.Suspended: return false;
                case EnabledState.Starting: return true;
                case EnabledState.Snapshotting: return false;
                case EnabledState.Saving: return false;
                case EnabledState.Stopping: return true;
                case EnabledState.Pausing: return false;
                case EnabledState.Resuming: return true;
                default:
                    return false;
            }
        }

    }
}
