// Stand-in for the processor's native ONVIF library (CrestronOnvif): it keeps the service-endpoint table (one
// endpoint at most) and hands each camera query on, as one text request per TCP connection, to the camera at the
// URL's host and port (the ONVIF camera stand-in in stubs/Devices answers them; no SOAP client is rebuilt here).
// Discovery asks each camera address listed in a small file (one host:port or URL a line; the file named by
// CRESTRON_ONVIF_DEVICES, else onvif-devices.txt in the working directory) for its device-service URL.
#include <arpa/inet.h>
#include <atomic>
#include <chrono>
#include <cstdint>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <fstream>
#include <map>
#include <mutex>
#include <netdb.h>
#include <set>
#include <sstream>
#include <string>
#include <sys/socket.h>
#include <sys/time.h>
#include <thread>
#include <unistd.h>

enum { OK = 0, FAIL = 1, BADPARAMETER = 2, EMPTYBUFFER = 5, UUID_EXISTS = 11, INVALID_UUID = 12, MAX_LIMIT_REACHED = 14 };
typedef void (*ListenerCallback)(const char* buffer, int size);

static std::string text(const char* s) { return s ? s : ""; }

// host and port of "scheme://[user:pw@]host[:port]/..." or "host:port"
static bool hostPort(const std::string& url, std::string& host, std::string& port)
{
    size_t start = url.find("://");
    start = start == std::string::npos ? 0 : start + 3;
    size_t end = url.find('/', start);
    std::string authority = url.substr(start, end == std::string::npos ? std::string::npos : end - start);
    size_t at = authority.rfind('@');
    if (at != std::string::npos) authority = authority.substr(at + 1);
    size_t colon = authority.rfind(':');
    host = authority.substr(0, colon);
    port = colon == std::string::npos ? "80" : authority.substr(colon + 1);
    return !host.empty();
}

// Sends one request line to the camera and returns its status; the reply is "<status>\n<body>\n".
static int ask(const std::string& url, const std::string& request, std::string& body)
{
    std::string host, port;
    if (!hostPort(url, host, port)) return BADPARAMETER;
    addrinfo hints = {}, *ai = nullptr;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host.c_str(), port.c_str(), &hints, &ai) != 0) return FAIL;
    int fd = socket(ai->ai_family, SOCK_STREAM, 0);
    timeval tv = { 5, 0 };
    setsockopt(fd, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    setsockopt(fd, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof tv);
    bool connected = fd >= 0 && connect(fd, ai->ai_addr, ai->ai_addrlen) == 0;
    freeaddrinfo(ai);
    std::string reply;
    if (connected && send(fd, request.data(), request.size(), MSG_NOSIGNAL) == (ssize_t)request.size())
    {
        char buf[4096];
        ssize_t n;
        while ((n = recv(fd, buf, sizeof buf, 0)) > 0) reply.append(buf, n);
    }
    if (fd >= 0) close(fd);
    size_t nl = reply.find('\n');
    if (nl == std::string::npos) return FAIL;
    body = reply.substr(nl + 1);
    if (!body.empty() && body.back() == '\n') body.pop_back();
    return atoi(reply.substr(0, nl).c_str());
}

static int query(const char* url, const char* user, const char* pw, const std::string& function, const std::string& args, std::string& body)
{
    return ask(text(url), "ONVIF\t" + function + "\t" + text(user) + "\t" + text(pw) + args + "\n", body);
}

static int result(int status, const std::string& body, uint8_t** buffer, uint32_t* size)
{
    *buffer = nullptr; *size = 0;
    if (status != OK) return status;
    *buffer = (uint8_t*)malloc(body.size() + 1);
    memcpy(*buffer, body.c_str(), body.size() + 1);
    *size = body.size();
    return OK;
}

static std::string args() { return ""; }
template <typename T, typename... R> static std::string args(T first, R... rest)
{
    std::ostringstream s; s << "\t" << first; return s.str() + args(rest...);
}

// ---- discovery ----------------------------------------------------------------------------------------------
static std::atomic<bool> discoveryBusy(false), listening(false);
static std::thread listener;

static std::string discover()
{
    const char* file = getenv("CRESTRON_ONVIF_DEVICES");
    std::ifstream in(file ? file : "onvif-devices.txt");
    std::string line, found, url;
    while (std::getline(in, line))
    {
        if (line.empty() || line[0] == '#') continue;
        if (ask(line, "ONVIF\tprobe\t\t\n", url) == OK && !url.empty()) found += url + "\n";
    }
    return found;
}

// ---- service endpoints ----------------------------------------------------------------------------------------
struct Endpoint { std::string protocol, type; uint16_t port; uint32_t metadataVersion; };
static std::mutex endpointsMx;
static std::map<std::string, Endpoint> endpoints;
static const size_t MaxEndpoints = 1;

extern "C" {
void FreeNativeMemory(uint8_t* buffer) { free(buffer); }
int GrabDiscoveryMutex() { return !discoveryBusy.exchange(true); }
void ReleaseDiscoveryMutex() { discoveryBusy = false; }

int DiscoveryQuery(uint32_t timeoutSeconds, uint8_t** buffer, uint32_t* size)
{
    std::string found = discover();
    if (found.empty()) { *buffer = nullptr; *size = 0; return EMPTYBUFFER; }
    return result(OK, found, buffer, size);
}

int StartDeviceListener(ListenerCallback cb)
{
    if (!cb) return BADPARAMETER;
    if (listening.exchange(true)) return OK;
    listener = std::thread([cb] {
        std::set<std::string> known;
        while (listening)
        {
            std::istringstream found(discover());
            for (std::string url; std::getline(found, url);)
                if (known.insert(url).second) cb(url.c_str(), (int)url.size());
            for (int i = 0; i < 10 && listening; i++) std::this_thread::sleep_for(std::chrono::milliseconds(100));
        }
    });
    return OK;
}

int StopDeviceListener()
{
    listening = false;
    if (listener.joinable() && listener.get_id() != std::this_thread::get_id()) listener.join();
    return OK;
}

int getCapabilities(const char* url, uint8_t** buffer, uint32_t* size, const char* user, const char* pw)
{ std::string b; int s = query(url, user, pw, "getCapabilities", args(), b); return result(s, b, buffer, size); }

int checkForPtzService(const char* url, bool* hasPtz, const char* user, const char* pw)
{ std::string b; int s = query(url, user, pw, "checkForPtzService", args(), b); *hasPtz = s == OK && b == "1"; return s; }

int getDeviceInfo(const char* url, uint8_t** buffer, uint32_t* size, const char* user, const char* pw)
{ std::string b; int s = query(url, user, pw, "getDeviceInfo", args(), b); return result(s, b, buffer, size); }

int getNetworkInterfaces(const char* url, uint8_t** buffer, uint32_t* size, const char* user, const char* pw)
{ std::string b; int s = query(url, user, pw, "getNetworkInterfaces", args(), b); return result(s, b, buffer, size); }

int getHostname(const char* url, uint8_t** buffer, uint32_t* size, const char* user, const char* pw)
{ std::string b; int s = query(url, user, pw, "getHostname", args(), b); return result(s, b, buffer, size); }

int getProfiles(const char* url, uint8_t** buffer, uint32_t* size, const char* user, const char* pw)
{ std::string b; int s = query(url, user, pw, "getProfiles", args(), b); return result(s, b, buffer, size); }

int getVideoOptions(const char* url, const char* profile, const char* encoder, uint8_t** buffer, uint32_t* size, const char* user, const char* pw)
{ std::string b; int s = query(url, user, pw, "getVideoOptions", args(profile, encoder), b); return result(s, b, buffer, size); }

int getStreamUrl(const char* url, const char* profile, uint32_t streamType, uint32_t transport, uint8_t** buffer, uint32_t* size, const char* user, const char* pw)
{ std::string b; int s = query(url, user, pw, "getStreamUrl", args(profile, streamType, transport), b); return result(s, b, buffer, size); }

int getSnapshotUrl(const char* url, const char* profile, uint8_t** buffer, uint32_t* size, const char* user, const char* pw)
{ std::string b; int s = query(url, user, pw, "getSnapshotUrl", args(profile), b); return result(s, b, buffer, size); }

int setBitrate(const char* url, const char* profile, const char* encoder, uint32_t value, const char* user, const char* pw)
{ std::string b; return query(url, user, pw, "setBitrate", args(profile, encoder, value), b); }

int setFramerate(const char* url, const char* profile, const char* encoder, uint32_t value, const char* user, const char* pw)
{ std::string b; return query(url, user, pw, "setFramerate", args(profile, encoder, value), b); }

int setVideoEncoderConfig(const char* url, const char* encoder, uint32_t encoding, uint32_t width, uint32_t height, const char* user, const char* pw)
{ std::string b; return query(url, user, pw, "setVideoEncoderConfig", args(encoder, encoding, width, height), b); }

int PTZAbsoluteMove(const char* url, const char* token, float x, float y, float z, float ps, float ts, float zs, const char* user, const char* pw)
{ std::string b; return query(url, user, pw, "PTZAbsoluteMove", args(token, x, y, z, ps, ts, zs), b); }

int PTZRelativeMove(const char* url, const char* token, float x, float y, float z, float ps, float ts, float zs, const char* user, const char* pw)
{ std::string b; return query(url, user, pw, "PTZRelativeMove", args(token, x, y, z, ps, ts, zs), b); }

int PTZContinuousMove(const char* url, const char* token, float x, float y, float z, const char* user, const char* pw)
{ std::string b; return query(url, user, pw, "PTZContinuousMove", args(token, x, y, z), b); }

int PTZStop(const char* url, const char* token, int panTilt, int zoom, const char* user, const char* pw)
{ std::string b; return query(url, user, pw, "PTZStop", args(token, panTilt, zoom), b); }

// The camera answers "x y z panTiltMoving zoomMoving supportsPanTilt supportsZoom utcSeconds" and then the text
// lines (pan-tilt space, zoom space, error).
int PTZGetStatus(const char* url, const char* token, uint8_t** buffer, uint32_t* size, bool* supportsPanTilt, bool* supportsZoom,
                 float* x, float* y, float* z, uint32_t* movePanTilt, uint32_t* moveZoom, int64_t* utc, const char* user, const char* pw)
{
    std::string b;
    int s = query(url, user, pw, "PTZGetStatus", args(token), b);
    if (s != OK) return result(s, b, buffer, size);
    size_t nl = b.find('\n');
    int pt = 0, zm = 0;
    long long t = 0;
    if (nl == std::string::npos || sscanf(b.c_str(), "%f %f %f %u %u %d %d %lld", x, y, z, movePanTilt, moveZoom, &pt, &zm, &t) != 8) return FAIL;
    *supportsPanTilt = pt; *supportsZoom = zm; *utc = t;
    return result(OK, b.substr(nl + 1), buffer, size);
}

int AddServiceEndpoint(const char* uuid, const char* protocol, uint16_t port, const char* type, uint32_t metadataVersion)
{
    if (!uuid || !*uuid) return INVALID_UUID;
    std::lock_guard<std::mutex> g(endpointsMx);
    if (endpoints.count(uuid)) return UUID_EXISTS;
    if (endpoints.size() >= MaxEndpoints) return MAX_LIMIT_REACHED;
    endpoints[uuid] = Endpoint{ text(protocol), text(type), port, metadataVersion };
    return OK;
}

int RemoveServiceEndpoint(const char* uuid)
{
    std::lock_guard<std::mutex> g(endpointsMx);
    return uuid && endpoints.erase(uuid) ? OK : INVALID_UUID;
}

int ModifyServiceType(const char* uuid, const char* type)
{
    std::lock_guard<std::mutex> g(endpointsMx);
    auto e = endpoints.find(text(uuid));
    if (e == endpoints.end()) return INVALID_UUID;
    e->second.type = text(type);
    return OK;
}

int ModifyServiceMetadataVersion(const char* uuid, uint32_t metadataVersion)
{
    std::lock_guard<std::mutex> g(endpointsMx);
    auto e = endpoints.find(text(uuid));
    if (e == endpoints.end()) return INVALID_UUID;
    e->second.metadataVersion = metadataVersion;
    return OK;
}
}
