using System;
using System.Runtime.InteropServices;

namespace BelmeLor
{
    /// <summary>
    /// Provides a set of methods that play predefined system sounds.
    /// </summary>
    public class SystemBeep
    {
        #region P/Invoke Methods
        /// <summary>
        /// The <see cref="MessageBeep"/> function plays a waveform sound.
        /// </summary>
        /// <param name="beepType">
        /// The sound type, as identified by an entry in the registry.
        /// This parameter can be one of the enumeration values.
        /// </param>
        /// <returns>
        /// If the function succeeds, the return value is <see langword="true"/>.
        /// If the function fails, the return value is <see langword="false"/>. 
        /// </returns>
        [DllImport("user32.dll", EntryPoint = "MessageBeep")]
        private static extern bool MessageBeep(BeepType beepType);
        #endregion

        #region Static Methods
        /// <summary>
        /// Plays a <see cref="BeepType.IconAsterisk"/> wave sound.
        /// </summary>
        public static void Asterix()
        {
            // Play the low frequency beep
            MessageBeep(BeepType.IconAsterisk);
        }

        /// <summary>
        /// Plays a <see cref="BeepType.IconExclamation"/> wave sound.
        /// </summary>
        public static void Exclamation()
        {
            // Play the medium frequency beep
            MessageBeep(BeepType.IconExclamation);
        }
        /// <summary>
        /// Plays a <see cref="BeepType.SimpleBeep"/> sound.
        /// </summary>
        public static void Simple()
        {
            // Play the simple beep
            MessageBeep(BeepType.SimpleBeep);
        }

        /// <summary>
        /// Plays a <see cref="BeepType.IconHand"/> wave sound.
        /// </summary>
        public static void Error()
        {
            // Play the high frequency beep
            MessageBeep(BeepType.IconHand);
        }
        #endregion

        #region BeepType Enum
        /// <summary>
        /// Specifies the <see cref="SystemBeep"/> sound to play.
        /// </summary>
        public enum BeepType
        {
            /// <summary>
            /// Simple beep. If the sound card is not available, the sound is generated using the speaker.
            /// </summary>
            SimpleBeep = -1,
            /// <summary>
            /// A low frequency beep
            /// </summary>
            IconAsterisk = 0x00000040,
            /// <summary>
            /// A medium frequency beep
            /// </summary>
            IconExclamation = 0x00000030,
            /// <summary>
            /// A high frequency beep
            /// </summary>
            IconHand = 0x00000010,
            /// <summary>
            /// A medium frequency beep
            /// </summary>
            IconQuestion = 0x00000020,
            /// <summary>
            /// Standard beep using the computer speaker
            /// </summary>
            Ok = 0x00000000
        }
        #endregion
    }
}
