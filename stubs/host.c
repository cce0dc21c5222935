/* Stand-in for the desktop host application that loads the library: its testing interface.
 * Loaded into the mono process with LD_PRELOAD, so that InitializeDakbindDakitInterface and the
 * 18 testing functions are found in the main program's global scope. Each playback call prints
 * one line "dakit: Name(args)" to stdout and then, as the host's UI would, raises the matching
 * hook of the recorder table registered through TestingRegisterInterface, on the calling thread.
 * HostNonUIEventStart/End stand for the host's own non-UI work (e.g. a background macro).
 * All calls are cdecl, strings are UTF-8 char*, 0 means OK. */
#include <stdarg.h>
#include <stdio.h>
#include <string.h>

typedef const char *str;

/* The recorder's hooks, in the order of its table; the legacy table has the first 21 only. */
static struct hooks {
    void (*OnMouseUp)(str frame, str subframe, int x, int y, int modifier);
    void (*OnMouseDown)(str frame, str subframe, int x, int y, int modifier);
    void (*OnPushButton)(str button, str frame);
    void (*OnCallback)(str callback, str parameter, str frame);
    void (*OnCommandStart)(str command, str parameter, str frame);
    void (*OnCommandEnd)(void);
    void (*OnListSelect)(str dialog, str field, int count);
    void (*OnListSelectAdd)(str item);
    void (*OnTableSelect)(str dialog, str field, int count);
    void (*OnTableSelectAdd)(int item);
    void (*OnTableValueChange)(str dialog, str table, str field, str data);
    void (*OnTreeSelect)(str dialog, str field, str rowstring);
    void (*OnActivate)(str dialog, str field);
    void (*OnTabChange)(str dialog, str field, str item);
    void (*OnValueChange)(str dialog, str field, str data);
    void (*OnModalDialog)(int value);
    void (*OnFileSelection)(int count);
    void (*OnFileSelectionAdd)(str item);
    void (*OnCheckValue)(str name, int value);
    void (*OnCustomLine)(str codeline);
    void (*OnPopupCallback)(str callback, str parameter, str frame, str control);
    void (*OnNonUIEventStart)(str name);
    void (*OnNonUIEventEnd)(str name);
} hooks;

#define LEGACY_HOOKS_SIZE (21 * sizeof(void *))
#define RAISE(hook, ...) do { __typeof__(hooks.hook) f = hooks.hook; if (f) f(__VA_ARGS__); } while (0)

/* size is the table's size in bytes: the full or the legacy table. */
int TestingRegisterInterface(const void *table, int size)
{
    if (!table || (size != (int)sizeof hooks && size != (int)LEGACY_HOOKS_SIZE))
        return 8; /* failure: nothing registered */
    memset(&hooks, 0, sizeof hooks);
    memcpy(&hooks, table, (size_t)size);
    return 0;
}

/* Prints "dakit: name(args)" as one line. types: i int, s string, a int count + int array. */
static void say(const char *name, const char *types, ...)
{
    va_list ap;
    va_start(ap, types);
    flockfile(stdout);
    printf("dakit: %s(", name);
    for (const char *t = types; *t; t++) {
        if (t != types)
            fputs(", ", stdout);
        if (*t == 'i')
            printf("%d", va_arg(ap, int));
        else if (*t == 's') {
            str s = va_arg(ap, str);
            printf(s ? "\"%s\"" : "null", s);
        } else {
            int n = va_arg(ap, int);
            const int *items = va_arg(ap, const int *);
            if (!items) {
                fputs("null", stdout);
                continue;
            }
            putchar('[');
            for (int i = 0; i < n; i++)
                printf(i ? ", %d" : "%d", items[i]);
            putchar(']');
        }
    }
    puts(")");
    fflush(stdout);
    funlockfile(stdout);
    va_end(ap);
}

int TestingMouseUp(int handle, str frame, str subframe, int x, int y, int modifier)
{
    say("TestingMouseUp", "issiii", handle, frame, subframe, x, y, modifier);
    RAISE(OnMouseUp, frame, subframe, x, y, modifier);
    return 0;
}

int TestingMouseDown(int handle, str frame, str subframe, int x, int y, int modifier)
{
    say("TestingMouseDown", "issiii", handle, frame, subframe, x, y, modifier);
    RAISE(OnMouseDown, frame, subframe, x, y, modifier);
    return 0;
}

int TestingPushButton(int handle, str button, str frame)
{
    say("TestingPushButton", "iss", handle, button, frame);
    RAISE(OnPushButton, button, frame);
    return 0;
}

int TestingCallback(int handle, str callback, str parameter, str frame)
{
    say("TestingCallback", "isss", handle, callback, parameter, frame);
    RAISE(OnCallback, callback, parameter, frame);
    return 0;
}

int TestingPopupCallback(int handle, str callback, str parameter, str frame, str control)
{
    say("TestingPopupCallback", "issss", handle, callback, parameter, frame, control);
    RAISE(OnPopupCallback, callback, parameter, frame, control);
    return 0;
}

/* item NULL: index is the count of the items that follow; else item number index. */
int TestingListSelect(int handle, str dialog, str field, int index, str item)
{
    say("TestingListSelect", "issis", handle, dialog, field, index, item);
    if (!item)
        RAISE(OnListSelect, dialog, field, index);
    else
        RAISE(OnListSelectAdd, item);
    return 0;
}

int TestingTableSelect(int handle, str dialog, str field, int count, const int *items)
{
    say("TestingTableSelect", "issia", handle, dialog, field, count, count, items);
    RAISE(OnTableSelect, dialog, field, count);
    for (int i = 0; items && i < count; i++)
        RAISE(OnTableSelectAdd, items[i]);
    return 0;
}

int TestingTableValueChange(int handle, str dialog, str table, str field, str data)
{
    say("TestingTableValueChange", "issss", handle, dialog, table, field, data);
    RAISE(OnTableValueChange, dialog, table, field, data);
    return 0;
}

int TestingTreeSelect(int handle, str dialog, str field, str rowstring)
{
    say("TestingTreeSelect", "isss", handle, dialog, field, rowstring);
    RAISE(OnTreeSelect, dialog, field, rowstring);
    return 0;
}

int TestingActivate(int handle, str dialog, str field)
{
    say("TestingActivate", "iss", handle, dialog, field);
    RAISE(OnActivate, dialog, field);
    return 0;
}

int TestingTabChange(int handle, str dialog, str field, str item)
{
    say("TestingTabChange", "isss", handle, dialog, field, item);
    RAISE(OnTabChange, dialog, field, item);
    return 0;
}

int TestingValueChange(int handle, str dialog, str field, str data)
{
    say("TestingValueChange", "isss", handle, dialog, field, data);
    RAISE(OnValueChange, dialog, field, data);
    return 0;
}

int TestingModalDialog(int handle, int value)
{
    say("TestingModalDialog", "ii", handle, value);
    RAISE(OnModalDialog, value);
    return 0;
}

/* item NULL: index is the count of the items that follow; else item number index. */
int TestingFileSelection(int handle, int index, str item)
{
    say("TestingFileSelection", "iis", handle, index, item);
    if (!item)
        RAISE(OnFileSelection, index);
    else
        RAISE(OnFileSelectionAdd, item);
    return 0;
}

int TestingCheckValue(int handle, str name, int value)
{
    say("TestingCheckValue", "isi", handle, name, value);
    RAISE(OnCheckValue, name, value);
    return 0;
}

int das_startcommand(str command, str parameter)
{
    say("das_startcommand", "ss", command, parameter);
    RAISE(OnCommandStart, command, parameter, NULL);
    return 0;
}

/* Switching back to the selector action ends the running command. */
int das_startaction(str action)
{
    say("das_startaction", "s", action);
    if (action && !strcmp(action, "SELECTOR") && hooks.OnCommandEnd)
        hooks.OnCommandEnd();
    return 0;
}

void HostNonUIEventStart(str name)
{
    RAISE(OnNonUIEventStart, name);
}

void HostNonUIEventEnd(str name)
{
    RAISE(OnNonUIEventEnd, name);
}

/* The table handed over, in the library's DakitA field order. */
static const struct {
    void *f[18];
} table = {{
    (void *)TestingRegisterInterface, (void *)TestingMouseUp, (void *)TestingMouseDown,
    (void *)TestingPushButton, (void *)TestingCallback, (void *)TestingPopupCallback,
    (void *)TestingListSelect, (void *)TestingTableSelect, (void *)TestingTableValueChange,
    (void *)TestingTreeSelect, (void *)TestingActivate, (void *)TestingTabChange,
    (void *)TestingValueChange, (void *)TestingModalDialog, (void *)TestingFileSelection,
    (void *)TestingCheckValue, (void *)das_startcommand, (void *)das_startaction,
}};

int InitializeDakbindDakitInterface(int (*callback)(const void *table, int size))
{
    return callback ? callback(&table, (int)sizeof table) : 1;
}
