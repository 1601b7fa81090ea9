/*
 * Maps an event-stream gesture entry's "gesture" code and "panelId" fields onto a concrete event.
 */
using Newtonsoft.Json;

namespace Zenvatix.SimplSharp.Nanoleaf.LocalApiResponses
{
	public class GestureEvent : EventstreamEvent
	{
		[JsonProperty("gesture")]
		public int Gesture { get; set; }

		[JsonProperty("panelId")]
		public int PanelId { get; set; }
	}
}
