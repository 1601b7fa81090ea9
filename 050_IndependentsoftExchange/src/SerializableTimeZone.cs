/*
 * Holds a time zone as a bias in minutes plus two yearly transition rules, one for standard time
 * and one for daylight time, and moves it into and out of the TimeZone element of the Exchange Web
 * Services types namespace. An instance is filled in one of three ways: directly from values, from
 * a fixed table keyed by a StandardTimeZone value, or by reading a TimeZone element from an
 * XmlTextReader. ToXml writes the same three parts back as prefixed XML. All three paths write the
 * same fields, and the properties can replace those fields later without any validation.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Zones without daylight saving still get two rules. The table in Convert encodes them as both
	/// transitions on the first Sunday of January with a zero Offset, so after conversion both
	/// rules are always non-null.
	/// </summary>
	public class SerializableTimeZone
	{
		/// <summary>
		/// Bias in minutes, written as the Bias element. The sign follows the convention stated at
		/// the Adelaide branch: -570 is UTC+9:30, so a zone ahead of UTC has a negative value and a
		/// zone behind UTC has a positive one, e.g. 300 for UTC-5.
		/// </summary>
		private int offset;
		/// <summary>
		/// Rule for returning to standard time. It stays null after the default constructor, after
		/// the three-argument constructor given null, or when a parsed element lacks StandardTime;
		/// ToXml then leaves it out.
		/// </summary>
		private SerializableTimeZoneTime standardTime;
		/// <summary>
		/// Rule for switching to daylight time. It follows the same null handling as standardTime.
		/// </summary>
		private SerializableTimeZoneTime daylightTime;		

		/// <summary>
		/// Leaves offset at 0 and both rules null, so ToXml on a fresh instance emits only a Bias
		/// of 0 until the properties are set.
		/// </summary>
		public SerializableTimeZone()
		{ 
		}

		/// <summary>
		/// Fills all three fields from the fixed table in Convert. A value not matched there falls
		/// through to a zero bias and no-shift rules rather than failing.
		/// </summary>
		public SerializableTimeZone(StandardTimeZone standardTimeZone)
		{
			Convert(standardTimeZone);
		}

		/// <summary>
		/// Stores the arguments as given, null rules included; nothing checks that the rules fit
		/// the offset.
		/// </summary>
		public SerializableTimeZone(int offset, SerializableTimeZoneTime standardTime, SerializableTimeZoneTime daylightTime)
		{
			this.offset = offset;
			this.standardTime = standardTime;
			this.daylightTime = daylightTime;
		}

		/// <summary>
		/// Reads from the reader's current node up to the end of the enclosing TimeZone element.
		/// Afterwards the reader rests on that end tag, or on the TimeZone element itself if it was
		/// self-closing.
		/// </summary>
		internal SerializableTimeZone(XmlTextReader reader)
		{
			Parse(reader);
		}

		/// <summary>
		/// Walks nodes one Read at a time and dispatches on local name plus the 2006 types
		/// namespace, so the child elements may come in any order and unknown or foreign-namespace
		/// elements are passed over. Rule elements are handed to SerializableTimeZoneTime together
		/// with their element name. Fields whose elements are absent keep the values they had
		/// before the call.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			// The only exits are the two breaks in the TimeZone check below, so the reader must
			// eventually reach a closing TimeZone tag or a self-closing TimeZone element.
			while (true)
			{
				// Both the local name and the namespace must match, so a Bias element in another
				// namespace is skipped even when it sits inside TimeZone.
				if (reader.IsStartElement() && reader.LocalName == "Bias" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// ReadString gathers the element's text. An empty Bias element yields an empty
					// string, and offset then keeps its previous value.
					string value = reader.ReadString();

					if (value != null && value.Length > 0)
					{
						// Int32.Parse uses the current culture and throws on text that is not an
						// integer or lies outside the int range. For example, "-60" becomes -60,
						// while "1.5" aborts the whole parse with an exception.
						offset = Int32.Parse(value);
					}
				}
				else if (reader.IsStartElement() && reader.LocalName == "StandardTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// The element name goes along with the reader, as for DaylightTime below.
					// Wherever the reader stands afterwards is examined by the TimeZone check in
					// this same pass.
					standardTime = new SerializableTimeZoneTime(reader, "StandardTime");
				}
                else if (reader.IsStartElement() && reader.LocalName == "DaylightTime" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// Each occurrence overwrites the field, so if DaylightTime or StandardTime
					// appears more than once, the last one read wins.
					daylightTime = new SerializableTimeZoneTime(reader, "DaylightTime");
				}

				// This check runs after the dispatch in the same pass rather than as another else
				// branch. It therefore also sees the node the reader reached while a child element
				// was being read.
				if (reader.LocalName == "TimeZone" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
				{
					// On the closing TimeZone tag the loop stops without calling Read, which
					// leaves the reader on the end tag for the caller.
					if (reader.NodeType == XmlNodeType.EndElement)
					{
						break;
					}
					else if (reader.IsEmptyElement)
					{
						// A self-closing TimeZone has no end tag to wait for, so the loop stops at
						// once and every field keeps its prior value.
						break;
					}
				}

				// Advances one node for the next pass. This step is reached only when the current
				// node does not end the TimeZone element.
				reader.Read(); 
			}
		}

		/// <summary>
		/// Maps a StandardTimeZone to a fixed bias and a yearly rule pair through a chain of
		/// equality tests; the first match wins and the final else catches everything else. All
		/// three fields are overwritten in every branch, replacing anything set earlier. In every
		/// branch the standard Offset is 0. The daylight Offset is either -60, a one-hour shift
		/// during daylight time, or 0 together with identical January rules, meaning no shift at
		/// all.
		/// </summary>
		private void Convert(StandardTimeZone standardTimeZone)
		{
			// Berlin, Paris and Prague share one rule set. The bias is -60 (UTC+1); from the last
			// Sunday in March the daylight Offset adds a further -60, which with the bias gives
			// -120, or UTC+2 under the same sign convention. The switch back is on the last Sunday
			// in October.
			if (standardTimeZone == StandardTimeZone.Berlin || standardTimeZone == StandardTimeZone.Paris || standardTimeZone == StandardTimeZone.Prague)
			{ 
				offset = -60;

				// Fresh rule objects are created on every call, so two converted instances never
				// share a SerializableTimeZoneTime.
				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				// The standard rule's Offset is 0 here and in every other branch, so only the bias
				// applies outside daylight time.
				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.WestCentralAfrica)
			{ 
				// West Central Africa has the same bias as the block above but no daylight shift,
				// so both rules are the same no-op on the first Sunday of January.
				offset = -60;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.EasternEurope || standardTimeZone == StandardTimeZone.Athens || standardTimeZone == StandardTimeZone.Helsinki)
			{ 
				// Eastern Europe, Athens and Helsinki use bias -120 with one extra hour from the
				// last Sunday in March. Their Time values, 3 and 4, are each one higher than those
				// in the Berlin block.
				offset = -120;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(3);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(4);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.Israel)
			{ 
				// Israel keeps the -120 bias and the last-Sunday March start. It ends daylight
				// time on the first rather than the last Sunday of October and uses Time(2) for
				// both rules.
				offset = -120;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(2);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.Cairo)
			{ 
				// Cairo is the only branch whose rules fall on a Friday: daylight time runs from
				// the last Friday in April to the last Friday in August.
				offset = -120;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Friday;
				daylightTime.Month = Month.April;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(2);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Friday;
				standardTime.Month = Month.August;
			}
			else if (standardTimeZone == StandardTimeZone.Harare)
			{ 	
				// Harare, East Africa, Baghdad/Arab, Abu Dhabi and Kabul below all use the
				// no-shift January pattern and differ only in bias, for example -180 for UTC+3 and
				// -270 for UTC+4:30.
				offset = -120;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;				
			}
			else if (standardTimeZone == StandardTimeZone.EastAfrica)
			{
				offset = -180;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;		
			}
			else if (standardTimeZone == StandardTimeZone.Moscow)
			{
				// Moscow has the same -180 bias as East Africa but follows the last-Sunday
				// March/October pattern of the Berlin block.
				offset = -180;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;		
			}
			else if (standardTimeZone == StandardTimeZone.Baghdad || standardTimeZone == StandardTimeZone.Arab)
			{ 			
				offset = -180;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Tehran)
			{
				// Tehran's -210 is UTC+3:30. It is one of two branches that use the third Sunday,
				// here for both rules, running from March to September.
				offset = -210;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Third;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Third;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.September;		
			}
            else if (standardTimeZone == StandardTimeZone.Caucasus)
			{
				// Caucasus repeats the Moscow rules with a bias one hour further ahead, -240.
				offset = -240;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;						
			}
			else if (standardTimeZone == StandardTimeZone.AbuDhabi)
			{
				offset = -240;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Kabul)
			{
				offset = -270;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Ekaterinburg)
			{
				// Ekaterinburg, Krasnoyarsk, Irkutsk/Perth, Yakutsk, Vladivostok and Magadan below
				// all repeat the last-Sunday March/October rules. They differ only in bias, from
				// -300 here to -660 for Magadan.
				offset = -300;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;		
			}
			else if (standardTimeZone == StandardTimeZone.Islamabad)
			{
				// Islamabad is the only branch with a June start: daylight time runs from the
				// first Sunday in June to the last Sunday in August.
				offset = -300;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.June;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.August;
			}
			else if (standardTimeZone == StandardTimeZone.Bombay || standardTimeZone == StandardTimeZone.SriLanka)
			{ 
				// Bombay and Sri Lanka share -330, or UTC+5:30. Nepal below uses -345, UTC+5:45,
				// the only bias in the table that is not a multiple of 30.
				offset = -330;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Nepal)
			{
				offset = -345;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Almaty || standardTimeZone == StandardTimeZone.Dhaka)
			{ 
				offset = -360;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Rangoon)
			{ 	
				// Rangoon's -390 is UTC+6:30, with no shift.
				offset = -390;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Bangkok)
			{  
				// Bangkok has the same -420 bias as Krasnoyarsk below but uses the no-shift
				// pattern.
				offset = -420;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			} 
			else if (standardTimeZone == StandardTimeZone.Krasnoyarsk)
			{
				offset = -420;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.Irkutsk || standardTimeZone == StandardTimeZone.Perth)
			{
				// Perth is grouped with Irkutsk, so it receives the same -480 bias and the
				// March/October last-Sunday rules.
				offset = -480;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.HongKong || standardTimeZone == StandardTimeZone.Beijing || standardTimeZone == StandardTimeZone.Taipei)
			{ 	
				// Hong Kong, Beijing and Taipei share the -480 bias of Irkutsk but have no shift.
				// The same bias therefore appears in two branches that differ only in their rules.
				offset = -480;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Tokyo || standardTimeZone == StandardTimeZone.Seoul)
			{ 
				// Tokyo and Seoul use -540, UTC+9, without a shift; Yakutsk below has the same
				// bias with the March/October shift.
				offset = -540;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Yakutsk)
			{
				offset = -540;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.Adelaide)
			{
				// -570 corresponds to UTC+9:30. In this block the daylight rule is dated October and
				// the standard rule April, as in the other southern-hemisphere blocks.
				offset = -570;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.October;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.April;
			}
			else if (standardTimeZone == StandardTimeZone.Darwin)
			{ 
				// Darwin has the same -570 bias as Adelaide but no daylight shift.
				offset = -570;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Brisbane || standardTimeZone == StandardTimeZone.Guam)
			{ 
				// Brisbane and Guam use -600, UTC+10, with the no-shift pattern.
				offset = -600;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Hobart || standardTimeZone == StandardTimeZone.Sydney)
			{
				// Hobart and Sydney use the Adelaide rule pair, from the first Sunday of October
				// to the first Sunday of April, with a -600 bias. Vladivostok below has the same
				// bias but March/October rules.
				offset = -600;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.October;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.April;
			}
			else if (standardTimeZone == StandardTimeZone.Vladivostok)
			{ 
				offset = -600;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.Magadan)
			{ 
				offset = -660;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.Wellington)
			{
				// Wellington starts daylight time on the last Sunday of September and ends it on
				// the first Sunday of April, with a bias of -720 (UTC+12).
				offset = -720;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.September;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(3);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.April;
			}
			else if (standardTimeZone == StandardTimeZone.Fiji)
			{
				// Fiji has the same -720 bias as Wellington but no shift.
				offset = -720;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;		
			}
			else if (standardTimeZone == StandardTimeZone.Tonga)
			{ 
				// Tonga's -780 is the most negative bias in the table, UTC+13.
				offset = -780;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Azores)
			{
				// The positive biases, for zones behind UTC, begin here: 60 is UTC-1. The Azores
				// and Mid-Atlantic rules use Time(1) to start daylight time and Time(0) to end it.
				offset = 60;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(1);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;		
			}
			else if (standardTimeZone == StandardTimeZone.MidAtlantic)
			{ 
				// Mid-Atlantic repeats the Azores rules with a bias of 120, UTC-2.
				offset = 120;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(1);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;		
			}
			else if (standardTimeZone == StandardTimeZone.BuenosAires)
			{ 
				// Buenos Aires starts daylight time on the first Sunday of March and ends it on
				// the third Sunday of October, both at Time(0).
				offset = 180;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.Third;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.Brasilia)
			{
				// Brasilia shares the 180 bias of Buenos Aires and Greenland but has no shift.
				offset = 180;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;				
			}
			else if (standardTimeZone == StandardTimeZone.Greenland)
			{
				// Greenland is the only branch with Saturday rules and the late Time values 22 and
				// 23, on the last Saturday of March and of October.
				offset = 180;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(22);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Saturday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(23);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Saturday;
				standardTime.Month = Month.October;	
			}
			else if (standardTimeZone == StandardTimeZone.Newfoundland)
			{ 
				// Newfoundland's 210 is UTC-3:30. It is the only branch that uses the two-argument
				// Time constructor, for both rules.
				offset = 210;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(0, 1);
				daylightTime.DayOrder = DayOrder.Second;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0, 1);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.November;
			}
			else if (standardTimeZone == StandardTimeZone.Santiago)
			{ 
				// Santiago starts daylight time on the last Sunday of March and returns on the
				// second Sunday of October.
				offset = 240;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.Last;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.Second;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;				
			}
			else if (standardTimeZone == StandardTimeZone.CapeVerde)
			{
				// Cape Verde has the same bias of 60 as the Azores but no daylight shift.
				offset = 60;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.AtlanticCanada)
			{
				// Atlantic Canada, Eastern/Indiana, Central, Mountain, Pacific and Alaska all run
				// from the second Sunday of March to the first Sunday of November at Time(2). They
				// differ only in bias: 240, 300, 360, 420, 480 and 540.
				offset = 240;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Second;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(2);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.November;	
			}
			else if (standardTimeZone == StandardTimeZone.Caracas)
			{ 
				// Caracas uses 270, UTC-4:30, with no shift.
				offset = 270;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;		
			}
			else if (standardTimeZone == StandardTimeZone.Bogota || standardTimeZone == StandardTimeZone.CentralAmerica)
			{ 
				// Bogota and Central America use 300 without a shift, unlike Eastern, which shares
				// that bias.
				offset = 300;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Eastern || standardTimeZone == StandardTimeZone.Indiana)
			{
				// Indiana is grouped with Eastern, so it gets the same daylight rules rather than
				// the no-shift pattern.
				offset = 300;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Second;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(2);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.November;			
			}
			else if (standardTimeZone == StandardTimeZone.MexicoCity)
			{
				// Mexico City runs from the first Sunday of April to the last Sunday of October,
				// unlike Central, which shares its 360 bias.
				offset = 360;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.April;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(2);
				standardTime.DayOrder = DayOrder.Last;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.October;
			}
			else if (standardTimeZone == StandardTimeZone.Saskatchewan)
			{
				// Saskatchewan shares the 360 bias but uses the no-shift pattern.
				offset = 360;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Central)
			{ 
				offset = 360;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Second;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(2);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.November;			
			}
			else if (standardTimeZone == StandardTimeZone.Arizona)
			{
				// Arizona has the 420 bias of Mountain below but no shift.
				offset = 420;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Mountain)
			{ 
				offset = 420;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Second;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(2);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.November;	
			}
			else if (standardTimeZone == StandardTimeZone.Pacific)
			{
				offset = 480;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Second;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(2);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.November;
			}
			else if (standardTimeZone == StandardTimeZone.Alaska)
			{
				offset = 540;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = -60;
				daylightTime.Time = new Time(2);
				daylightTime.DayOrder = DayOrder.Second;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.March;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(2);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.November;
			}
			else if (standardTimeZone == StandardTimeZone.Hawaii)
			{
				// Hawaii uses 600, UTC-10, with no shift.
				offset = 600;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else if (standardTimeZone == StandardTimeZone.Eniwetok)
			{ 	
				// Eniwetok's 720, UTC-12, is the largest positive bias in the table.
				offset = 720;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
			else
			{
				// Any StandardTimeZone not matched above ends up here with bias 0 and the no-shift
				// January rules. The result cannot be told apart from a UTC+0 zone without
				// daylight time.
				offset = 0;

				daylightTime = new SerializableTimeZoneTime();
				daylightTime.Offset = 0;
				daylightTime.Time = new Time(0);
				daylightTime.DayOrder = DayOrder.First;
				daylightTime.DayOfWeek = DayOfWeek.Sunday;
				daylightTime.Month = Month.January;

				standardTime = new SerializableTimeZoneTime();
				standardTime.Offset = 0;
				standardTime.Time = new Time(0);
				standardTime.DayOrder = DayOrder.First;
				standardTime.DayOfWeek = DayOfWeek.Sunday;
				standardTime.Month = Month.January;
			}
		}
		
		/// <summary>
		/// Builds the TimeZone element by string concatenation with the t prefix, which an
		/// enclosing element must bind to the types namespace. Bias is always written, followed by
		/// StandardTime and then DaylightTime when they are non-null. Parse accepts this order as
		/// well as any other.
		/// </summary>
		internal string ToXml()
		{
			string xml = "<t:TimeZone>";
			// The int is appended in its default string form, so an offset of -570 yields
			// <t:Bias>-570</t:Bias>.
			xml += "<t:Bias>" + offset + "</t:Bias>";

			if (standardTime != null)
			{
				xml += standardTime.ToXml("StandardTime");
			}
			
			if (daylightTime != null)
			{
				xml += daylightTime.ToXml("DaylightTime");
			}
			
			// The element is always closed with an explicit end tag, never self-closed, so when
			// Parse reads it back it is the end-tag branch that stops the loop.
			xml +=  "</t:TimeZone>";

			return xml;
		}

		/// <summary>
		/// Bias in minutes, with the sign convention described at the offset field. Setting it does
		/// not adjust either rule.
		/// </summary>
		public int Offset
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		/// <summary>
		/// Replaces the standard rule object as given. Null is allowed and makes ToXml omit
		/// StandardTime.
		/// </summary>
		public SerializableTimeZoneTime StandardTime
		{
			get
			{
				return standardTime;
			}
			set
			{
				standardTime = value;
			}
		}

		/// <summary>
		/// Works like StandardTime for the daylight rule; setting one rule never touches the other.
		/// </summary>
		public SerializableTimeZoneTime DaylightTime
		{
			get
			{
				return daylightTime;
			}
			set
			{
				daylightTime = value;
			}
		}
	}
}
