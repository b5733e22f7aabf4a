/*
 * Holds the serialized array of drive free-space samples; FileSettingsSerializer supplies loading
 * and saving.
 */
using CustomSerializer;

namespace DBManagerLib
{
    public class DriveSizeFile : FileSettingsSerializer
    {
        public DriveSizeData[] sizeData;

        public DriveSizeFile()
        {
            sizeData = new DriveSizeData[0];
        }

        public DriveSizeFile(DriveSizeData[] data)
        {
            sizeData = data;
        }
    }
}
