/*
 * Maps Heartbeat values to display text, spacing the two-word names; any other value falls back to
 * its enum name.
 */
namespace LorreTro.Manager.Interfaces
{
    public static class HeartbeatExt
    {

        public static string AsString(this Heartbeat status)
        {
            switch (status)
    	    {
                case Heartbeat.OK: return "OK";
                case Heartbeat.Error: return "Error";
                case Heartbeat.NoContact: return "No Contact";
                case Heartbeat.LostCommunication: return "Lost Communication";
                                        
                default:
                    return status.ToString();
	    }
        }

    }
}
