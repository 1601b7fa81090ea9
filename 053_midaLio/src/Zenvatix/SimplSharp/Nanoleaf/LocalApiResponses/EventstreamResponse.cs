/*
 * Holds an empty abstract base for stream events and a generic wrapper that deserialises the JSON
 * "events" array.
 */
using Newtonsoft.Json;

namespace Zenvatix.SimplSharp.Nanoleaf.LocalApiResponses
{
	public abstract class EventstreamEvent
	{
	
	}

	public class EventstreamResponse<EventstreamEvent>
	{
		[JsonProperty("events")]
		public EventstreamEvent[] Events { get; set; }
	}
}
