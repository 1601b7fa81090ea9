// Stand-in for the processor's timer event engine (native library CrestronTimerEventDLL.dll): keeps the scheduled
// events in memory for the life of the process, answers each request packet through the shared buffer and the
// callback, and sends a trigger packet when an event is due (absolute and date/time recurrences; astronomical
// events are kept but not timed here). Packet layouts follow the SIMPL# scheduler's structs.
#include <chrono>
#include <cstdint>
#include <cstring>
#include <cwctype>
#include <ctime>
#include <map>
#include <mutex>
#include <string>
#include <thread>
#include <vector>

typedef int (*Callback)(int len);
struct ReqHdr { uint16_t len, type; uint32_t handle; };
struct RepHdr { uint16_t len, type; uint32_t handle; uint16_t result; };
struct DateTime { uint16_t year, month, day, hour, minute, r1, eventtype, astro; int16_t hoff, moff; uint16_t firstday, r2, r3, r4; };
struct Recur { uint32_t recurrence, rate, days, monthDates, dayOfMonth, dayOfYear, monthOfYear, maxNum;
               uint16_t expYear, expMonth, expDay, expHour, expMinute, r1, r2; };
struct Exp { uint16_t hour, minute, r1, r2; };
struct Loc { double lat, lon; };
struct SchObj { char16_t group[100], name[100], desc[128]; DateTime dt; Recur recur; Exp exp; Loc loc;
                uint32_t hashKey; uint8_t persistent, acknowledge; uint32_t r1, r2; };
struct Trigger { RepHdr h; uint32_t hashKey, registered; int32_t par; uint32_t reason; };

enum { ReplyOffset = 0x63, TriggerType = 0x82, NotFound = -4, AlreadyDefined = 2, InvalidMsg = -17 };
enum { Expired = 0, Dead = 1, SnoozeOver = 2 }; // trigger reasons, as the SIMPL# eAsyncTrigType numbers them

struct Event { SchObj obj; bool active = true, paused = false, ackPending = false; time_t due = 0, snoozeDue = 0, ackEnd = 0; uint32_t fired = 0; };

static std::mutex stateMx, sendMx;
static std::map<uint32_t, Event> events;
static std::u16string programTag;
static Callback callback;
static uint8_t* shared;
static uint32_t sharedLen;
static std::thread worker;
static bool running, programPaused;

static std::u16string str16(const char16_t* s, size_t max) { size_t n = 0; while (n < max && s[n]) n++; return std::u16string(s, n); }
static bool sameName(const std::u16string& a, const std::u16string& b)
{
    if (a.size() != b.size()) return false;
    for (size_t i = 0; i < a.size(); i++) if (towlower(a[i]) != towlower(b[i])) return false;
    return true;
}
static uint32_t crc32(const std::u16string& s)
{
    uint32_t crc = 0xFFFFFFFF;
    for (char16_t c : s) for (int k = 0; k < 2; k++)
    {
        crc ^= (uint8_t)(k == 0 ? c & 0xFF : c >> 8);
        for (int b = 0; b < 8; b++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
    }
    return ~crc;
}
static uint32_t hashOf(const SchObj& o) { return crc32(programTag + u"." + str16(o.group, 100) + u"." + str16(o.name, 100)); }

static time_t localTime(int y, int mo, int d, int h, int mi)
{
    tm t = {}; t.tm_year = y - 1900; t.tm_mon = mo - 1; t.tm_mday = d; t.tm_hour = h; t.tm_min = mi; t.tm_isdst = -1;
    return mktime(&t);
}
static time_t addDays(time_t at, int days, int months = 0)
{
    tm t; localtime_r(&at, &t); t.tm_mday += days; t.tm_mon += months; t.tm_isdst = -1; return mktime(&t);
}
static bool dayWanted(const Recur& r, time_t at, time_t start)
{
    tm t; localtime_r(&at, &t);
    if (r.days && !(r.days & (1u << t.tm_wday))) return false;
    if (r.recurrence == 2 && r.rate > 1) return ((at - start) / 86400 / 7) % r.rate == 0;
    return true;
}
// Next occurrence after 'after' for the event's recurrence; 0 when it does not recur or has expired.
static time_t nextDue(const Event& e, time_t after)
{
    const Recur& r = e.obj.recur; const DateTime& d = e.obj.dt;
    time_t start = localTime(d.year, d.month, d.day, d.hour, d.minute), t = e.due;
    unsigned rate = r.rate ? r.rate : 1;
    if (r.recurrence == 0 || (r.maxNum && e.fired >= r.maxNum)) return 0;
    for (int guard = 0; t <= after && guard < 4000; guard++)
    {
        switch (r.recurrence)
        {
            case 1: t = addDays(t, rate); break;
            case 3: t = addDays(t, 0, rate); break;
            case 4: t = addDays(t, 0, 12 * rate); break;
            case 5: t = addDays(t, 1); break;
            case 2: case 6: do t = addDays(t, 1); while (!dayWanted(r, t, start)); break;
            case 7: t = addDays(t, 0, 1); break;
            case 8: t = addDays(t, 0, 12); break;
            default: return 0;
        }
    }
    if (r.expYear && t > localTime(r.expYear, r.expMonth, r.expDay, r.expHour, r.expMinute)) return 0;
    return t;
}

static void send(const void* packet, int len)
{
    std::lock_guard<std::mutex> g(sendMx);
    if (!callback || !shared || (uint32_t)len > sharedLen) return;
    memcpy(shared, packet, len);
    callback(len);
}
static Trigger trigger(uint32_t key, uint32_t reason)
{
    Trigger t = {}; t.h.len = sizeof(Trigger); t.h.type = TriggerType; t.hashKey = key; t.registered = 1; t.reason = reason;
    return t;
}

// One pass over the events: collects the triggers that are due and moves each event on.
static std::vector<Trigger> dueTriggers(time_t now)
{
    std::vector<Trigger> out;
    std::lock_guard<std::mutex> g(stateMx);
    if (programPaused) return out;
    for (auto it = events.begin(); it != events.end();)
    {
        Event& e = it->second;
        bool drop = false;
        if (e.active && !e.paused)
        {
            if (e.snoozeDue && e.snoozeDue <= now) { e.snoozeDue = 0; out.push_back(trigger(it->first, SnoozeOver)); }
            // an unacknowledged one-time event dies when its acknowledge time runs out
            if (e.ackPending && !e.due && e.ackEnd && e.ackEnd <= now) { out.push_back(trigger(it->first, Dead)); drop = true; }
            if (!drop && e.due && e.due <= now && e.obj.dt.eventtype != 3)
            {
                out.push_back(trigger(it->first, Expired));
                e.fired++;
                if (e.obj.acknowledge)
                {
                    int minutes = e.obj.exp.hour * 60 + e.obj.exp.minute;
                    e.ackPending = true; e.ackEnd = minutes ? now + minutes * 60 : 0;
                }
                e.due = nextDue(e, now);
                drop = !e.due && !e.ackPending && !e.snoozeDue;
            }
        }
        it = drop ? events.erase(it) : std::next(it);
    }
    return out;
}

static void run()
{
    while (running)
    {
        for (const Trigger& t : dueTriggers(time(nullptr))) send(&t, sizeof t);
        std::this_thread::sleep_for(std::chrono::milliseconds(200));
    }
}

// Handles one request under the state lock; fills the reply and returns its length.
static int handle(const uint8_t* p, uint32_t len, std::vector<uint8_t>& reply)
{
    ReqHdr h; memcpy(&h, p, sizeof h);
    RepHdr r = {}; r.type = h.type + ReplyOffset; r.handle = h.handle;
    std::lock_guard<std::mutex> g(stateMx);
    uint32_t key = len >= 12 ? *(const uint32_t*)(p + 8) : 0;
    auto found = events.find(key);
    std::vector<uint8_t> body;
    auto put = [&body](const void* v, size_t n) { body.insert(body.end(), (const uint8_t*)v, (const uint8_t*)v + n); };
    switch (h.type)
    {
        case 0x01: // create
        {
            SchObj o; memcpy(&o, p + 8, sizeof o);
            Event e; e.obj = o; e.obj.hashKey = hashOf(o);
            e.due = localTime(o.dt.year, o.dt.month, o.dt.day, o.dt.hour, o.dt.minute);
            if (e.due <= time(nullptr) && o.recur.recurrence) e.due = nextDue(e, time(nullptr));
            r.result = events.count(e.obj.hashKey) ? AlreadyDefined : 0;
            events[e.obj.hashKey] = e;
            put(&e.obj.hashKey, 4);
            break;
        }
        case 0x02: case 0x03: // register, unregister
            if (found == events.end()) { r.result = NotFound; break; }
            found->second.active = h.type == 0x02 && *(const uint32_t*)(p + 12) != 0;
            if (found->second.active && found->second.due && found->second.due <= time(nullptr) && found->second.obj.recur.recurrence)
                found->second.due = nextDue(found->second, time(nullptr));
            break;
        case 0x04: case 0x05: // pause, resume
            if (found == events.end()) r.result = NotFound; else found->second.paused = h.type == 0x04;
            break;
        case 0x06: // snooze
            if (found == events.end()) r.result = NotFound; else found->second.snoozeDue = time(nullptr) + 60 * p[12];
            break;
        case 0x07: // delete
            if (found == events.end()) r.result = NotFound; else events.erase(found);
            break;
        case 0x08: // acknowledge
            if (found == events.end()) { r.result = NotFound; break; }
            found->second.ackPending = false;
            if (!found->second.due && !found->second.snoozeDue) events.erase(found);
            break;
        case 0x09: // group names, by index
        {
            std::vector<std::u16string> names;
            for (auto& e : events)
            {
                std::u16string n = str16(e.second.obj.group, 100); bool seen = false;
                for (auto& m : names) seen |= sameName(m, n);
                if (!seen) names.push_back(n);
            }
            uint16_t index = *(const uint16_t*)(p + 8), total = names.size(), next = index + 1, cnt = index < total;
            char16_t name[100] = {}; uint16_t pad = 0;
            if (cnt) names[index].copy(name, 99); else r.result = NotFound;
            put(&total, 2); put(&next, 2); put(&cnt, 2); put(name, sizeof name); put(&pad, 2);
            break;
        }
        case 0x0A: // events of a group, by index
        {
            uint16_t index = *(const uint16_t*)(p + 8);
            std::u16string group = str16((const char16_t*)(p + 10), 100);
            std::vector<const SchObj*> list;
            for (auto& e : events) if (sameName(str16(e.second.obj.group, 100), group)) list.push_back(&e.second.obj);
            uint16_t total = list.size(), next = index + 1, cnt = index < total, pad[3] = {};
            SchObj o = {};
            if (cnt) o = *list[index]; else r.result = NotFound;
            put(&total, 2); put(&next, 2); put(&cnt, 2); put(pad, 6); put(&o, sizeof o);
            break;
        }
        case 0x0B: case 0x0C: case 0x0D: // clear, pause, resume a group
        {
            std::u16string group = str16((const char16_t*)(p + 8), 100);
            for (auto it = events.begin(); it != events.end();)
            {
                if (!sameName(str16(it->second.obj.group, 100), group)) { ++it; continue; }
                if (h.type == 0x0B) { it = events.erase(it); continue; }
                it->second.paused = h.type == 0x0C; ++it;
            }
            break;
        }
        case 0x0E: case 0x0F: programPaused = true; break;   // program stopped, paused
        case 0x10: programPaused = false; break;              // program resumed
        case 0x14: programTag = str16((const char16_t*)(p + 8), 21); programPaused = false; break; // start-up
        case 0x15: // friendly name change: the keys follow the new tag
        {
            programTag = str16((const char16_t*)(p + 8), 21);
            std::map<uint32_t, Event> rekeyed;
            for (auto& e : events) { Event n = e.second; n.obj.hashKey = hashOf(n.obj); rekeyed[n.obj.hashKey] = n; }
            events.swap(rekeyed);
            break;
        }
        case 0x11: case 0x12: case 0x13: break; // group (un)registration and existence: groups live with their events
        default: r.result = (uint16_t)InvalidMsg;
    }
    r.len = sizeof r + body.size();
    reply.resize(r.len);
    memcpy(reply.data(), &r, sizeof r);
    if (!body.empty()) memcpy(reply.data() + sizeof r, body.data(), body.size());
    return r.len;
}

extern "C" {
int CrestronEventTimerInit(Callback cb, void* queue, uint32_t queueLen, uint32_t appNum)
{
    callback = cb; shared = (uint8_t*)queue; sharedLen = queueLen;
    if (!running) { running = true; worker = std::thread(run); }
    return 0;
}

int CrestronEventTimerCleanup()
{
    running = false;
    if (worker.joinable() && worker.get_id() != std::this_thread::get_id()) worker.join();
    std::lock_guard<std::mutex> g(sendMx);
    callback = nullptr; shared = nullptr;
    return 0;
}

int CrestronEventTimerRequest(const void* packet, uint32_t len)
{
    if (!packet || len < sizeof(ReqHdr)) return -13;
    std::vector<uint8_t> reply;
    int n = handle((const uint8_t*)packet, len, reply);
    if (((const ReqHdr*)packet)->type != 0x14) send(reply.data(), n); // the start-up packet gets no reply
    return 0;
}
}
static_assert(sizeof(SchObj) == 776 && sizeof(Trigger) == 28 && sizeof(RepHdr) == 12, "layout must match the SIMPL# structs");
