/*
 * Holds a snapshot of counters, a flag, a connection ID and a start time as a serializable value
 * type, and renders it as text in two forms. One form is plain name:value lines, the other is the
 * same lines with quoted values inside a ConnectionStatus element.
 */
using System;
using System.Text;

namespace JaldeLio
{
  /// <summary>
  /// Because it is Serializable, runtime serialization writes every public field. As a struct,
  /// assigning it copies all nine fields.
  /// </summary>
  [Serializable]
  public struct ConnectionStatus
  {
    public Int64 MaxQueueSize;
    public Int64 MaxConnections;
    public Int64 NumConnections;
    public Int64 MaxWaitSeconds;
    public Boolean LastConnection;
    public Int64 LastWaitSeconds;
    public Int64 LastQueueSize;
    public Double StartTime;
    public Int32 LastConnectionID;
    /// <summary>
    /// Writes fields in alphabetical order of label, not declaration order, one per line joined by
    /// \n with no trailing newline. Convert.ToString uses the current culture, so StartTime's
    /// decimal separator can vary.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder(128);
      sb.Append("LastConnection:" + Convert.ToString(this.LastConnection));
      sb.Append("\nLastConnectionID:" + Convert.ToString(this.LastConnectionID));
      sb.Append("\nLastQueueSize:" + Convert.ToString(this.LastQueueSize));
      sb.Append("\nLastWaitSeconds:" + Convert.ToString(this.LastWaitSeconds));
      sb.Append("\nMaxConnections:" + Convert.ToString(this.MaxConnections));
      sb.Append("\nMaxQueueSize:" + Convert.ToString(this.MaxQueueSize));
      sb.Append("\nMaxWaitSeconds:" + Convert.ToString(this.MaxWaitSeconds));
      sb.Append("\nNumConnections:" + Convert.ToString(this.NumConnections));
      sb.Append("\nStartTime:" + Convert.ToString(this.StartTime));
      return sb.ToString();
    }
    /// <summary>
    /// Uses the same order and labels as ToString but quotes each value. The labels stay plain text
    /// inside one ConnectionStatus element rather than becoming child elements or attributes.
    /// </summary>
    public string ToXML()
    {
      StringBuilder sb = new StringBuilder(128);
      sb.Append("<ConnectionStatus>LastConnection:");
      sb.Append("\"" + Convert.ToString(this.LastConnection) + "\"");
      sb.Append("\nLastConnectionID:");
      sb.Append("\"" + Convert.ToString(this.LastConnectionID) + "\"");
      sb.Append("\nLastQueueSize:");
      sb.Append("\"" + Convert.ToString(this.LastQueueSize) + "\"");
      sb.Append("\nLastWaitSeconds:");
      sb.Append("\"" + Convert.ToString(this.LastWaitSeconds) + "\"");
      sb.Append("\nMaxConnections:");
      sb.Append("\"" + Convert.ToString(this.MaxConnections) + "\"");
      sb.Append("\nMaxQueueSize:");
      sb.Append("\"" + Convert.ToString(this.MaxQueueSize) + "\"");
      sb.Append("\nMaxWaitSeconds:");
      sb.Append("\"" + Convert.ToString(this.MaxWaitSeconds) + "\"");
      sb.Append("\nNumConnections:");
      sb.Append("\"" + Convert.ToString(this.NumConnections) + "\"");
      sb.Append("\nStartTime:");
      sb.Append("\"" + Convert.ToString(this.StartTime) + "\"");
      sb.Append("</ConnectionStatus>");
      return sb.ToString();
    }
  }
}
