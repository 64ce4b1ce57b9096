/*
 * Stand-in for the native sound engine library WwiseC.dll that src/WwiseSharp/WwiseSharpFile.cs imports
 * (the real engine can't be had here). It has exactly the exports that file imports (cdecl, UTF-16
 * strings), makes no sound, and keeps the state the calls imply: registered game objects, loaded and
 * prepared banks, prepared events, states, switches, RTPC values and a playing id per posted event.
 * Each posted event, bank load/unload/prepare, state change and changed global RTPC value is written
 * as one line to standard error, so that what the game asks of the sound engine can be seen.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef uint16_t wchar16;
typedef struct { float x, y, z; } Transform;
typedef struct { int32_t iCurrentPosition; float fBeatDuration, fBarDuration, fGridDuration, fGridOffset; } MusicInfo;

#define MAX_NAME 128
typedef struct { char a[MAX_NAME]; char b[MAX_NAME]; uint32_t id; double value; } Entry;
typedef struct { Entry *items; int count, capacity; } Table;

static Table objects, banks, prepared, preparedEvents, states, switches, rtpcs, playing;
static int initialised;
static uint32_t nextPlayingId = 1;
static Transform listener;
static char basePath[MAX_NAME], mediaPath[MAX_NAME], language[MAX_NAME];

static void narrow(const wchar16 *s, char *out)
{
    int i = 0;
    for (; s && s[i] && i < MAX_NAME - 1; i++)
        out[i] = s[i] < 128 ? (char)s[i] : '?';
    out[i] = 0;
}

static Entry *find(Table *t, const char *a, const char *b, uint32_t id)
{
    for (int i = 0; i < t->count; i++)
        if (t->items[i].id == id && !strcmp(t->items[i].a, a) && !strcmp(t->items[i].b, b))
            return &t->items[i];
    return NULL;
}

static Entry *put(Table *t, const char *a, const char *b, uint32_t id)
{
    Entry *e = find(t, a, b, id);
    if (e)
        return e;
    if (t->count == t->capacity)
    {
        t->capacity = t->capacity ? t->capacity * 2 : 16;
        t->items = realloc(t->items, sizeof(Entry) * t->capacity);
    }
    e = &t->items[t->count++];
    memset(e, 0, sizeof(Entry));
    snprintf(e->a, MAX_NAME, "%s", a);
    snprintf(e->b, MAX_NAME, "%s", b);
    e->id = id;
    return e;
}

static void drop(Table *t, const char *a, const char *b, uint32_t id)
{
    Entry *e = find(t, a, b, id);
    if (e)
        *e = t->items[--t->count];
}

static double now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

static const char *label(uint32_t obj)
{
    for (int i = 0; i < objects.count; i++)
        if (objects.items[i].id == obj)
            return objects.items[i].a;
    return "?";
}

static uint32_t post(const char *event, uint32_t obj)
{
    char key[MAX_NAME];
    uint32_t id = nextPlayingId++;
    snprintf(key, MAX_NAME, "%u", id);
    Entry *e = put(&playing, key, event, obj);
    e->value = now_ms();
    fprintf(stderr, "[WwiseC] PostEvent %s on %u (%s) -> playing %u\n", event, obj, label(obj), id);
    return id;
}

static Entry *playingEntry(uint32_t playingId)
{
    for (int i = 0; i < playing.count; i++)
        if ((uint32_t)strtoul(playing.items[i].a, NULL, 10) == playingId)
            return &playing.items[i];
    return NULL;
}

int Init(void)
{
    initialised = 1;
    fprintf(stderr, "[WwiseC] Init\n");
    return 1;
}

void ProcessAudio(void) {}

void Term(void)
{
    objects.count = banks.count = prepared.count = preparedEvents.count = 0;
    states.count = switches.count = rtpcs.count = playing.count = 0;
    initialised = 0;
    fprintf(stderr, "[WwiseC] Term\n");
}

void Suspend(void) { fprintf(stderr, "[WwiseC] Suspend\n"); }
void WakeupFromSuspend(void) { fprintf(stderr, "[WwiseC] WakeupFromSuspend\n"); }
void SetBasePath(const wchar16 *path) { narrow(path, basePath); }
void SetLooseMediaBasePath(const wchar16 *path) { narrow(path, mediaPath); }
void SetLanguage(const wchar16 *lang) { narrow(lang, language); }

void LoadBank(const wchar16 *name)
{
    char n[MAX_NAME];
    narrow(name, n);
    put(&banks, n, "", 0);
    fprintf(stderr, "[WwiseC] LoadBank %s%s\n", basePath, n);
}

void UnloadBank(const wchar16 *name)
{
    char n[MAX_NAME];
    narrow(name, n);
    drop(&banks, n, "", 0);
    fprintf(stderr, "[WwiseC] UnloadBank %s\n", n);
}

void PrepareBank(const wchar16 *name)
{
    char n[MAX_NAME];
    narrow(name, n);
    put(&prepared, n, "", 0);
    fprintf(stderr, "[WwiseC] PrepareBank %s\n", n);
}

void LoadEvent(const wchar16 **names, uint32_t count)
{
    char n[MAX_NAME];
    for (uint32_t i = 0; i < count; i++)
    {
        narrow(names[i], n);
        put(&preparedEvents, n, "", 0);
        fprintf(stderr, "[WwiseC] PrepareEvent %s\n", n);
    }
}

void UnloadPreparedEvent(const wchar16 **names, uint32_t count)
{
    char n[MAX_NAME];
    for (uint32_t i = 0; i < count; i++)
    {
        narrow(names[i], n);
        drop(&preparedEvents, n, "", 0);
        fprintf(stderr, "[WwiseC] UnprepareEvent %s\n", n);
    }
}

void ClearBanks(void)
{
    banks.count = prepared.count = 0;
    fprintf(stderr, "[WwiseC] ClearBanks\n");
}

void ClearPreparedEvents(void) { preparedEvents.count = 0; }

void RegisterGameObject(uint32_t obj, const wchar16 *name)
{
    char n[MAX_NAME];
    narrow(name, n);
    Entry *e = find(&objects, label(obj), "", obj);
    if (e)
        snprintf(e->a, MAX_NAME, "%s", n);
    else
        put(&objects, n, "", obj);
}

void UnregisterGameObject(uint32_t obj) { drop(&objects, label(obj), "", obj); }
void UnregisterAllGameObject(void) { objects.count = 0; }

void SetGlobalRTPCValue_name(const wchar16 *name, float value)
{
    char n[MAX_NAME];
    narrow(name, n);
    Entry *e = find(&rtpcs, n, "", 0);
    if (e && e->value == value)
        return;
    put(&rtpcs, n, "", 0)->value = value;
    fprintf(stderr, "[WwiseC] SetRTPC %s = %g\n", n, value);
}

void SetGlobalRTPCValue_id(uint32_t id, float value)
{
    char n[MAX_NAME];
    snprintf(n, MAX_NAME, "#%u", id);
    put(&rtpcs, n, "", 0)->value = value;
}

void SetState_name(const wchar16 *group, const wchar16 *state)
{
    char g[MAX_NAME], s[MAX_NAME];
    narrow(group, g);
    narrow(state, s);
    Entry *e = find(&states, g, "", 0);
    if (!e)
        e = put(&states, g, "", 0);
    snprintf(e->b, MAX_NAME, "%s", s);
    fprintf(stderr, "[WwiseC] SetState %s = %s\n", g, s);
}

void SetState_id(uint32_t group, uint32_t state)
{
    char g[MAX_NAME];
    snprintf(g, MAX_NAME, "#%u", group);
    snprintf(put(&states, g, "", 0)->b, MAX_NAME, "#%u", state);
    fprintf(stderr, "[WwiseC] SetState %s = #%u\n", g, state);
}

void SetListenerPosition(Transform position) { listener = position; }
void SetPanningRule(uint32_t rule) { (void)rule; }
void SetBusEffect(uint32_t fx) { (void)fx; }
void SetBusEffect2(uint32_t fx) { (void)fx; }

void PostEvent_id(uint32_t eventId, uint32_t obj)
{
    char n[MAX_NAME];
    snprintf(n, MAX_NAME, "#%u", eventId);
    post(n, obj);
}

void PostEvent_name(const wchar16 *name, uint32_t obj)
{
    char n[MAX_NAME];
    narrow(name, n);
    post(n, obj);
}

uint32_t PostMusicSyncEvent(const wchar16 *name, uint32_t obj)
{
    char n[MAX_NAME];
    narrow(name, n);
    return post(n, obj);
}

void SetPosition(uint32_t obj, Transform position)
{
    Entry *e = find(&objects, label(obj), "", obj);
    if (e)
        e->value = position.x;
}

void SetMultiplePositions(uint32_t obj, const float *positions, uint32_t count)
{
    if (count > 0)
        SetPosition(obj, (Transform){ positions[0], positions[1], 0 });
}

void SetObjectRTPCValue_name(const wchar16 *name, float value, uint32_t obj)
{
    char n[MAX_NAME];
    narrow(name, n);
    put(&rtpcs, n, "", obj)->value = value;
}

void SetObjectRTPCValue_id(uint32_t id, float value, uint32_t obj)
{
    char n[MAX_NAME];
    snprintf(n, MAX_NAME, "#%u", id);
    put(&rtpcs, n, "", obj)->value = value;
}

void SetSwitch_name(const wchar16 *group, const wchar16 *name, uint32_t obj)
{
    char g[MAX_NAME], s[MAX_NAME];
    narrow(group, g);
    narrow(name, s);
    Entry *e = find(&switches, g, "", obj);
    if (!e)
        e = put(&switches, g, "", obj);
    e->value = 0;
    snprintf(e->b, MAX_NAME, "%s", s);
}

void SetSwitch_id(uint32_t group, uint32_t id, uint32_t obj)
{
    char g[MAX_NAME];
    snprintf(g, MAX_NAME, "#%u", group);
    put(&switches, g, "", obj)->value = id;
}

/* Restarts the clock of the object's latest playing instance of the event at the given position. */
void SeekOnEvent(const wchar16 *name, uint32_t obj, uint32_t ms)
{
    char n[MAX_NAME];
    narrow(name, n);
    for (int i = playing.count - 1; i >= 0; i--)
        if (playing.items[i].id == obj && !strcmp(playing.items[i].b, n))
        {
            playing.items[i].value = now_ms() - ms;
            return;
        }
}

void SetAuxBus(uint32_t obj, const float *values, uint16_t count) { (void)obj; (void)values; (void)count; }

/* Milliseconds since the playing id was posted, or -1 for an unknown id. */
int32_t GetSourcePlayPosition(uint32_t playingId)
{
    Entry *e = playingEntry(playingId);
    return e ? (int32_t)(now_ms() - e->value) : -1;
}

MusicInfo GetPlayingSegmentInfo(uint32_t playingId)
{
    MusicInfo info = { 0, 0, 0, 0, 0 };
    Entry *e = playingEntry(playingId);
    if (e)
        info.iCurrentPosition = (int32_t)(now_ms() - e->value);
    return info;
}

void SetTearBusSend(uint32_t obj, uint32_t bus) { put(&switches, "TearBus", "", obj)->value = bus; }
void RemoveTearReverbSend(uint32_t obj) { drop(&switches, "TearBus", "", obj); }
