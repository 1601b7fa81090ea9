/*
 * Maps an event-stream entry's "attr" number and raw JSON "value" onto a concrete event type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zenvatix.SimplSharp.Nanoleaf.LocalApiResponses
{
	public class AttributeEvent : EventstreamEvent
	{
		[JsonProperty("attr")]
		public int Attr { get; set; }

		[JsonProperty("value")]
		public JToken Value { get; set; }
	}
}
