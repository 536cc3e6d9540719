using ZedGraph;

namespace USB_link
{
    /// <summary>
    /// The main window's graph: a ZedGraphControl that remembers whether the person has zoomed or
    /// panned it since the flags were last read, so the date labels are recomputed once per gesture.
    /// </summary>
    public class LogGraphControl : ZedGraphControl
    {
        private bool zoom_event_flag = false;
        private bool pan_event_flag = false;

        public LogGraphControl()
        {
            this.ZoomEvent += new ZoomEventHandler(set_flags_on_zoom_event);
        }

        /// <summary>
        /// True once after a zoom (drag or mouse wheel); reading it clears it.
        /// </summary>
        public bool get_zoom_event_flag
        {
            get
            {
                bool flag = zoom_event_flag;
                zoom_event_flag = false;
                return flag;
            }
        }

        public bool get_pan_event_flag
        {
            get { return pan_event_flag; }
        }

        public bool set_pan_event_flag
        {
            set { pan_event_flag = value; }
        }

        private void set_flags_on_zoom_event(ZedGraphControl control, ZoomState oldState, ZoomState newState)
        {
            if (newState.Type == ZoomState.StateType.Pan)
                pan_event_flag = true;
            else if (newState.Type == ZoomState.StateType.Zoom || newState.Type == ZoomState.StateType.WheelZoom)
                zoom_event_flag = true;
        }
    }
}
