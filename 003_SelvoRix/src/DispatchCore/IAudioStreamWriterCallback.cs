/*
 * Declares a callback that receives an audio ID together with a path string.
 */
using System.Windows.Forms;
using TurboVUi;

namespace DispatchCore
{
	public delegate void AudioWriterFinishedWriting(AudioID aid, string path);
}
