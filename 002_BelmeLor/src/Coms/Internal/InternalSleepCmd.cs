namespace BelmeLor.Coms.Internal
{
	public class InternalSleepCmd : InternalCommand
	{
		/// <summary>
		/// Internal sleep command
		/// </summary>
		/// <param name="ms">Sleep milliseconds</param>
		public InternalSleepCmd(int ms)
		{
			// This command MUST ALWAYS be sent within the worker list
			delay = ms;
			cid = cmd_SLEEP;
		}

		public override bool Cmd()
		{
			// This blocks the calling thread for the full delay.
			System.Threading.Thread.Sleep(delay);
			return true;
		}

		public override byte[] Data()
		{
			// Nothing is sent on the link, so there is no frame data.
			return null;
		}

		public override string Name
		{
			get { return "Internal sleep command (" + delay.ToString() + "ms)"; }
		}

		private int delay;
	}
}
