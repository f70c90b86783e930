namespace BelmeLor.Coms
{
	/// <summary>
	/// Base class provides an Internal Command interface to allow for process management of
	/// commands that are in the queue that are not messages but require some OTHER process
	/// to execute upon completion.
	/// </summary>
	public abstract class InternalCommand : ComCommand
	{
		// Open Link
		public const byte cmd_OPEN = 0x01;
		// Close Link
		public const byte cmd_CLOSE = 0x02;
		// Sleep interface IMMEDIATELY (don't care for close)
		public const byte cmd_SLEEP = 0x03;

		public InternalCommand()
		{
			m_frame = false;
			// Zero retries means a failed internal command is not repeated.
			m_retries = INTERNAL_RETRIES;
		}

		// Command abstraction
		public byte Command
		{
			get { return cid; }
		}

		// We use the close command a lot during debugging so we
		// don't need to retry for stranded sockets
		private const int INTERNAL_RETRIES = 0;
		/// <summary>
		/// Subclasses set cid to one of the cmd_ constants, which Command then reports.
		/// </summary>
		protected byte cid;

		// All commands MUST have a DO IT method
		public abstract bool Cmd();
	}
}
