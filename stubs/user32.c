/*
 * user32.c -- STAND-IN for the Windows user32/kernel32 calls the program makes and for the
 * Scintilla editor window (SciLexer.DLL) it creates through them. Built as libuser32.so and
 * mapped by App.config's <dllmap> for user32.dll, user32, User32, kernel32 and kernel32.dll.
 *
 * It does NOT draw and CANNOT take typed keys: the Scintilla renderer is not rebuilt, so an
 * editor made here is an invisible in-memory document. What it keeps for real, per window
 * handle: the document bytes exactly as given (CRLF is never normalised), caret/anchor and the
 * selections, target and search flags, lines and positions, markers per line, undo/redo and the
 * save point, read-only, an internal clipboard, tab settings, and the editing keys the program
 * forwards as WM_KEYDOWN. Every other Scintilla message (styles, colours, lexer, margins, ...)
 * is accepted and changes nothing the program reads back. Message numbers are the published
 * Win32 and Scintilla ones.
 *
 * Notifications (WM_NOTIFY with an SCNotification) and messages for windows that are not made
 * here (Mono's own windows) go through a host callback that the managed part
 * (stubs/ScintillaNotifier.cs) registers with SciStandInSetHost; without it they are dropped
 * and 0 is returned.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <pthread.h>

typedef void *HWND;
typedef uintptr_t WPARAM;
typedef intptr_t LPARAM;
typedef intptr_t LRESULT;

/* ---- Win32 numbers ---- */
#define WM_NOTIFY 0x004E
#define WM_KEYDOWN 0x0100
#define WM_KEYUP 0x0101
#define VK_BACK 0x08
#define VK_TAB 0x09
#define VK_RETURN 0x0D
#define VK_SHIFT 0x10
#define VK_END 0x23
#define VK_HOME 0x24
#define VK_LEFT 0x25
#define VK_UP 0x26
#define VK_RIGHT 0x27
#define VK_DOWN 0x28
#define VK_DELETE 0x2E
#define GWL_HWNDPARENT (-8)
#define GWL_STYLE (-16)

/* ---- Scintilla numbers ---- */
#define SCI_ADDTEXT 2001
#define SCI_INSERTTEXT 2003
#define SCI_CLEARALL 2004
#define SCI_GETLENGTH 2006
#define SCI_GETCHARAT 2007
#define SCI_GETCURRENTPOS 2008
#define SCI_GETANCHOR 2009
#define SCI_REDO 2011
#define SCI_SETUNDOCOLLECTION 2012
#define SCI_SELECTALL 2013
#define SCI_SETSAVEPOINT 2014
#define SCI_GOTOLINE 2024
#define SCI_GOTOPOS 2025
#define SCI_SETANCHOR 2026
#define SCI_SETTABWIDTH 2036
#define SCI_MARKERADD 2043
#define SCI_MARKERDELETE 2044
#define SCI_MARKERDELETEALL 2045
#define SCI_MARKERNEXT 2047
#define SCI_STYLESETSIZE 2055
#define SCI_BEGINUNDOACTION 2078
#define SCI_ENDUNDOACTION 2079
#define SCI_GETTABWIDTH 2121
#define SCI_GETINDENT 2123
#define SCI_SETUSETABS 2124
#define SCI_GETUSETABS 2125
#define SCI_GETLINEENDPOSITION 2136
#define SCI_SETCURRENTPOS 2141
#define SCI_SETSELECTIONSTART 2142
#define SCI_GETSELECTIONSTART 2143
#define SCI_SETSELECTIONEND 2144
#define SCI_GETSELECTIONEND 2145
#define SCI_GETFIRSTVISIBLELINE 2152
#define SCI_GETLINE 2153
#define SCI_GETLINECOUNT 2154
#define SCI_GETSELTEXT 2161
#define SCI_POINTXFROMPOSITION 2164
#define SCI_POINTYFROMPOSITION 2165
#define SCI_LINEFROMPOSITION 2166
#define SCI_POSITIONFROMLINE 2167
#define SCI_LINESCROLL 2168
#define SCI_SCROLLCARET 2169
#define SCI_SETREADONLY 2171
#define SCI_EMPTYUNDOBUFFER 2175
#define SCI_UNDO 2176
#define SCI_CUT 2177
#define SCI_COPY 2178
#define SCI_PASTE 2179
#define SCI_SETTEXT 2181
#define SCI_GETTEXT 2182
#define SCI_GETTEXTLENGTH 2183
#define SCI_SETTARGETSTART 2190
#define SCI_SETTARGETEND 2192
#define SCI_REPLACETARGET 2194
#define SCI_SEARCHINTARGET 2197
#define SCI_SETSEARCHFLAGS 2198
#define SCI_GETFOLDPARENT 2225
#define SCI_ENSUREVISIBLEENFORCEPOLICY 2234
#define SCI_SETMARGINWIDTHN 2242
#define SCI_SETTABINDENTS 2260
#define SCI_TEXTHEIGHT 2279
#define SCI_APPENDTEXT 2282
#define SCI_LINELENGTH 2350
#define SCI_BRACEMATCH 2353
#define SCI_LINESONSCREEN 2370
#define SCI_SETFOCUS 2380
#define SCI_COPYRANGE 2419
#define SCI_SETEMPTYSELECTION 2556
#define SCI_CHARPOSITIONFROMPOINTCLOSE 2562
#define SCI_ADDSELECTION 2573
#define SCI_SETMAINSELECTION 2574
#define SCI_GETMAINSELECTION 2575
#define SCI_GETSELECTIONNANCHOR 2579
#define SCI_GETSELECTIONNSTART 2585

#define SCFIND_WHOLEWORD 2
#define SCFIND_MATCHCASE 4

#define SCN_CHARADDED 2001
#define SCN_SAVEPOINTREACHED 2002
#define SCN_SAVEPOINTLEFT 2003
#define SCN_UPDATEUI 2007
#define SC_UPDATE_CONTENT 0x1
#define SC_UPDATE_SELECTION 0x2
#define SC_UPDATE_V_SCROLL 0x4
#define SC_UPDATE_H_SCROLL 0x8

#define STYLE_DEFAULT 32
#define SC_MAX_MARGIN 4
#define MARKER_MAX 31

/* Scintilla 3.x notification layout on a 64-bit build: pointer-sized header fields, int
 * positions (TelnoNia.SCNotification mirrors it field for field). */
typedef struct {
	HWND hwndFrom;
	uintptr_t idFrom;
	unsigned int code;
} Sci_NotifyHeader;

typedef struct {
	Sci_NotifyHeader nmhdr;
	int position;
	int ch;
	int modifiers;
	int modificationType;
	const char *text;
	int length;
	int linesAdded;
	int message;
	uintptr_t wParam;
	intptr_t lParam;
	int line;
	int foldLevelNow;
	int foldLevelPrev;
	int margin;
	int listType;
	int x;
	int y;
	int token;
	int annotationLinesAdded;
	int updated;
	int listCompletionMethod;
} SCNotification;

/* ---- host callback (managed side) ---- */
enum { HOST_SEND = 0, HOST_POST = 1, HOST_KEYSTATE = 2, HOST_GETFOCUS = 3, HOST_SETFOCUS = 4 };
typedef intptr_t (*sci_host_fn)(int op, HWND hwnd, unsigned int msg, intptr_t wParam, intptr_t lParam);
static sci_host_fn g_host;

void SciStandInSetHost(sci_host_fn fn) { g_host = fn; }

/* ---- document model ---- */
typedef struct { intptr_t caret, anchor; } Sel;
typedef struct { int handle, number, line; } Marker;
typedef struct { int insert; intptr_t pos; char *data; intptr_t len; } Step;
typedef struct { Step *steps; int n, cap; } Action;
typedef struct { int code, ch; } Pending;

typedef struct Doc {
	HWND parent, owner;
	uintptr_t id;
	unsigned int style;
	int visible, enabled;
	int x, y, w, h;

	char *text; intptr_t len, cap;
	intptr_t *lines; intptr_t nlines; int lines_dirty;
	unsigned long version;

	Sel *sels; int nsel, selcap, mainsel;
	intptr_t last_col;

	intptr_t tstart, tend; int sflags;
	int readonly;
	int tabwidth, usetabs, tabindents;
	int fontsize;
	int margins[SC_MAX_MARGIN + 1];
	intptr_t first_line; intptr_t xoffset;

	Marker *markers; int nmarkers, markercap, next_handle;

	Action *actions; int nactions, actcap, current, savepoint;
	int collect, group_depth, open;

	Pending *pend; int npend, pendcap;
	int need_ui;
} Doc;

static Doc **g_docs; static int g_ndocs, g_doccap;
static pthread_mutex_t g_lock;
static pthread_once_t g_once = PTHREAD_ONCE_INIT;
static __thread int t_depth;
static HWND g_focus;
static HWND g_locked;
static char *g_clip; static intptr_t g_cliplen;

static void init_lock(void) {
	pthread_mutexattr_t a;
	pthread_mutexattr_init(&a);
	pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
	pthread_mutex_init(&g_lock, &a);
}
static void lock(void) { pthread_once(&g_once, init_lock); pthread_mutex_lock(&g_lock); }
static void unlock(void) { pthread_mutex_unlock(&g_lock); }

static Doc *doc_of(HWND h) {
	int i;
	if (!h) return NULL;
	for (i = 0; i < g_ndocs; i++)
		if ((HWND)g_docs[i] == h) return g_docs[i];
	return NULL;
}

static void *grow(void *p, int *cap, int need, size_t elem) {
	if (need <= *cap) return p;
	int nc = *cap ? *cap * 2 : 8;
	while (nc < need) nc *= 2;
	p = realloc(p, (size_t)nc * elem);
	*cap = nc;
	return p;
}

/* ---- lines ---- */
static void build_lines(Doc *d) {
	intptr_t i, n = 1;
	if (!d->lines_dirty) return;
	for (i = 0; i < d->len; i++) {
		if (d->text[i] == '\r') { if (i + 1 < d->len && d->text[i + 1] == '\n') i++; n++; }
		else if (d->text[i] == '\n') n++;
	}
	free(d->lines);
	d->lines = malloc(sizeof(intptr_t) * (size_t)(n + 1));
	d->lines[0] = 0; n = 1;
	for (i = 0; i < d->len; i++) {
		if (d->text[i] == '\r') { if (i + 1 < d->len && d->text[i + 1] == '\n') i++; d->lines[n++] = i + 1; }
		else if (d->text[i] == '\n') d->lines[n++] = i + 1;
	}
	d->nlines = n;
	d->lines[n] = d->len;
	d->lines_dirty = 0;
}
static intptr_t line_count(Doc *d) { build_lines(d); return d->nlines; }
static intptr_t line_start(Doc *d, intptr_t line) {
	build_lines(d);
	if (line < 0) return 0;
	if (line >= d->nlines) return d->len;
	return d->lines[line];
}
static intptr_t line_from_pos(Doc *d, intptr_t pos) {
	intptr_t lo = 0, hi;
	build_lines(d);
	if (pos <= 0) return 0;
	if (pos >= d->len) return d->nlines - 1;
	hi = d->nlines - 1;
	while (lo < hi) {
		intptr_t mid = (lo + hi + 1) / 2;
		if (d->lines[mid] <= pos) lo = mid; else hi = mid - 1;
	}
	return lo;
}
static intptr_t line_end(Doc *d, intptr_t line) {
	intptr_t p;
	if (line >= line_count(d) - 1) return line_start(d, line + 1);
	p = line_start(d, line + 1);
	if (p >= 2 && d->text[p - 1] == '\n' && d->text[p - 2] == '\r') return p - 2;
	return p - 1;
}
static int is_crlf(Doc *d, intptr_t pos) { return pos >= 0 && pos + 1 < d->len && d->text[pos] == '\r' && d->text[pos + 1] == '\n'; }
static intptr_t clamp(Doc *d, intptr_t p) { return p < 0 ? 0 : (p > d->len ? d->len : p); }

static intptr_t column_of(Doc *d, intptr_t pos) {
	intptr_t c = 0, i = line_start(d, line_from_pos(d, pos));
	int tw = d->tabwidth > 0 ? d->tabwidth : 8;
	for (; i < pos && i < d->len; i++) {
		if (d->text[i] == '\t') c = (c / tw + 1) * tw; else c++;
	}
	return c;
}
static intptr_t pos_at_column(Doc *d, intptr_t line, intptr_t col) {
	intptr_t c = 0, i = line_start(d, line), e = line_end(d, line);
	int tw = d->tabwidth > 0 ? d->tabwidth : 8;
	for (; i < e; i++) {
		intptr_t nc = d->text[i] == '\t' ? (c / tw + 1) * tw : c + 1;
		if (nc > col) break;
		c = nc;
	}
	return i;
}

/* ---- selections ---- */
static Sel *mainsel(Doc *d) { return &d->sels[d->mainsel]; }
static void set_sel(Doc *d, intptr_t caret, intptr_t anchor) {
	mainsel(d)->caret = clamp(d, caret);
	mainsel(d)->anchor = clamp(d, anchor);
}
static void set_empty_sel(Doc *d, intptr_t pos) {
	d->nsel = 1; d->mainsel = 0;
	d->sels[0].caret = d->sels[0].anchor = clamp(d, pos);
}
static intptr_t sel_start(Doc *d) { Sel *s = mainsel(d); return s->caret < s->anchor ? s->caret : s->anchor; }
static intptr_t sel_end(Doc *d) { Sel *s = mainsel(d); return s->caret > s->anchor ? s->caret : s->anchor; }

/* ---- notifications ---- */
static void queue_note(Doc *d, int code, int ch) {
	d->pend = grow(d->pend, &d->pendcap, d->npend + 1, sizeof(Pending));
	d->pend[d->npend].code = code;
	d->pend[d->npend].ch = ch;
	d->npend++;
}
static int at_save(Doc *d) { return d->current == d->savepoint; }

/* ---- raw edits with undo recording, marker and selection upkeep ---- */
static void move_for_edit(intptr_t *p, intptr_t pos, intptr_t len, int insert) {
	if (insert) { if (*p > pos) *p += len; }
	else if (*p > pos) { if (*p >= pos + len) *p -= len; else *p = pos; }
}
static void record(Doc *d, int insert, intptr_t pos, const char *s, intptr_t len) {
	Action *a;
	Step *st;
	if (!d->collect) return;
	if (!d->open) {
		int i;
		/* a new action drops the redo branch; a save point inside it can no longer be reached */
		for (i = d->current; i < d->nactions; i++) {
			int j;
			for (j = 0; j < d->actions[i].n; j++) free(d->actions[i].steps[j].data);
			free(d->actions[i].steps);
		}
		d->nactions = d->current;
		if (d->savepoint > d->current) d->savepoint = -1;
		d->actions = grow(d->actions, &d->actcap, d->nactions + 1, sizeof(Action));
		memset(&d->actions[d->nactions], 0, sizeof(Action));
		d->nactions++;
		d->current = d->nactions;
		d->open = 1;
	}
	a = &d->actions[d->current - 1];
	a->steps = grow(a->steps, &a->cap, a->n + 1, sizeof(Step));
	st = &a->steps[a->n++];
	st->insert = insert; st->pos = pos; st->len = len;
	st->data = malloc((size_t)len + 1);
	memcpy(st->data, s, (size_t)len);
}
static void raw_insert(Doc *d, intptr_t pos, const char *s, intptr_t len) {
	intptr_t line, nl = 0, i; int k, atstart;
	if (len <= 0) return;
	line = line_from_pos(d, pos);
	atstart = line_start(d, line) == pos;
	for (i = 0; i < len; i++) {
		if (s[i] == '\r') { if (i + 1 < len && s[i + 1] == '\n') i++; nl++; }
		else if (s[i] == '\n') nl++;
	}
	if (d->len + len + 1 > d->cap) {
		d->cap = (d->len + len + 1) * 2;
		d->text = realloc(d->text, (size_t)d->cap);
	}
	memmove(d->text + pos + len, d->text + pos, (size_t)(d->len - pos));
	memcpy(d->text + pos, s, (size_t)len);
	d->len += len;
	d->text[d->len] = 0;
	d->lines_dirty = 1;
	d->version++;
	/* Scintilla keeps a marker with its text: a line break typed at the start of a marked line
	 * moves the marker down with the line. */
	if (nl)
		for (k = 0; k < d->nmarkers; k++)
			if (d->markers[k].line > line || (atstart && d->markers[k].line == line)) d->markers[k].line += (int)nl;
	for (k = 0; k < d->nsel; k++) {
		move_for_edit(&d->sels[k].caret, pos, len, 1);
		move_for_edit(&d->sels[k].anchor, pos, len, 1);
	}
	move_for_edit(&d->tstart, pos, len, 1);
	move_for_edit(&d->tend, pos, len, 1);
}
static void raw_delete(Doc *d, intptr_t pos, intptr_t len) {
	intptr_t l1, l2; int k;
	if (len <= 0) return;
	l1 = line_from_pos(d, pos);
	l2 = line_from_pos(d, pos + len);
	memmove(d->text + pos, d->text + pos + len, (size_t)(d->len - pos - len));
	d->len -= len;
	d->text[d->len] = 0;
	d->lines_dirty = 1;
	d->version++;
	/* markers of removed lines merge into the line that remains, as Scintilla does */
	if (l2 > l1)
		for (k = 0; k < d->nmarkers; k++) {
			if (d->markers[k].line > l2) d->markers[k].line -= (int)(l2 - l1);
			else if (d->markers[k].line > l1) d->markers[k].line = (int)l1;
		}
	for (k = 0; k < d->nsel; k++) {
		move_for_edit(&d->sels[k].caret, pos, len, 0);
		move_for_edit(&d->sels[k].anchor, pos, len, 0);
	}
	move_for_edit(&d->tstart, pos, len, 0);
	move_for_edit(&d->tend, pos, len, 0);
}
/* Document-level edits: refused when read-only, recorded for undo, and they tell the parent
 * when the save point is left. */
static intptr_t doc_insert(Doc *d, intptr_t pos, const char *s, intptr_t len) {
	int was;
	if (d->readonly || len <= 0 || !s) return 0;
	pos = clamp(d, pos);
	was = at_save(d);
	record(d, 1, pos, s, len);
	raw_insert(d, pos, s, len);
	if (was && d->collect && !at_save(d)) queue_note(d, SCN_SAVEPOINTLEFT, 0);
	return len;
}
static int doc_delete(Doc *d, intptr_t pos, intptr_t len) {
	int was;
	if (d->readonly) return 0;
	pos = clamp(d, pos);
	if (pos + len > d->len) len = d->len - pos;
	if (len <= 0) return 0;
	was = at_save(d);
	record(d, 0, pos, d->text + pos, len);
	raw_delete(d, pos, len);
	if (was && d->collect && !at_save(d)) queue_note(d, SCN_SAVEPOINTLEFT, 0);
	return 1;
}
/* One message = one undo action, unless inside BEGINUNDOACTION/ENDUNDOACTION. */
static void end_step(Doc *d) { if (d->group_depth == 0) d->open = 0; }

static void undo(Doc *d) {
	Action *a; int i, was; intptr_t newpos = -1;
	if (d->readonly || d->current == 0) return;
	was = at_save(d);
	a = &d->actions[d->current - 1];
	for (i = a->n - 1; i >= 0; i--) {
		Step *s = &a->steps[i];
		if (s->insert) { raw_delete(d, s->pos, s->len); newpos = s->pos; }
		else { raw_insert(d, s->pos, s->data, s->len); newpos = s->pos + s->len; }
	}
	d->current--;
	d->open = 0;
	if (newpos >= 0) set_empty_sel(d, newpos);
	if (was != at_save(d)) queue_note(d, at_save(d) ? SCN_SAVEPOINTREACHED : SCN_SAVEPOINTLEFT, 0);
}
static void redo(Doc *d) {
	Action *a; int i, was; intptr_t newpos = -1;
	if (d->readonly || d->current >= d->nactions) return;
	was = at_save(d);
	a = &d->actions[d->current];
	for (i = 0; i < a->n; i++) {
		Step *s = &a->steps[i];
		if (s->insert) { raw_insert(d, s->pos, s->data, s->len); newpos = s->pos + s->len; }
		else { raw_delete(d, s->pos, s->len); newpos = s->pos; }
	}
	d->current++;
	d->open = 0;
	if (newpos >= 0) set_empty_sel(d, newpos);
	if (was != at_save(d)) queue_note(d, at_save(d) ? SCN_SAVEPOINTREACHED : SCN_SAVEPOINTLEFT, 0);
}
static void empty_undo(Doc *d) {
	int i, j;
	for (i = 0; i < d->nactions; i++) {
		for (j = 0; j < d->actions[i].n; j++) free(d->actions[i].steps[j].data);
		free(d->actions[i].steps);
	}
	d->nactions = d->current = d->savepoint = 0;
	d->open = 0;
}

/* ---- searching ---- */
enum { CC_SPACE, CC_NEWLINE, CC_WORD, CC_PUNCT };
static int char_class(unsigned char c) {
	if (c == '\r' || c == '\n') return CC_NEWLINE;
	if (c < 0x20 || c == ' ') return CC_SPACE;
	if (c >= 0x80 || isalnum(c) || c == '_') return CC_WORD;
	return CC_PUNCT;
}
static int word_start_at(Doc *d, intptr_t pos) {
	if (pos > 0 && pos < d->len) {
		int cc = char_class((unsigned char)d->text[pos]), cp = char_class((unsigned char)d->text[pos - 1]);
		return (cc == CC_WORD || cc == CC_PUNCT) && cc != cp;
	}
	return 1;
}
static int word_end_at(Doc *d, intptr_t pos) {
	if (pos > 0 && pos < d->len) {
		int cc = char_class((unsigned char)d->text[pos]), cp = char_class((unsigned char)d->text[pos - 1]);
		return (cp == CC_WORD || cp == CC_PUNCT) && cc != cp;
	}
	return 1;
}
static intptr_t find_text(Doc *d, intptr_t start, intptr_t end, const char *s, intptr_t n, int flags) {
	int forward = start <= end, i;
	intptr_t limit = forward ? end : start, low = forward ? start : end, pos;
	if (n <= 0) return -1;
	start = clamp(d, start); limit = clamp(d, limit); low = clamp(d, low);
	pos = forward ? start : start - 1;
	for (; forward ? (pos + n <= limit) : (pos >= low); pos += forward ? 1 : -1) {
		int ok = pos + n <= limit;
		for (i = 0; ok && i < n; i++) {
			unsigned char a = (unsigned char)d->text[pos + i], b = (unsigned char)s[i];
			ok = (flags & SCFIND_MATCHCASE) ? a == b : tolower(a) == tolower(b);
		}
		if (!ok) continue;
		if ((flags & SCFIND_WHOLEWORD) && !(word_start_at(d, pos) && word_end_at(d, pos + n))) continue;
		return pos;
	}
	return -1;
}
static intptr_t brace_match(Doc *d, intptr_t pos) {
	char c, m; int dir, depth = 1;
	if (pos < 0 || pos >= d->len) return -1;
	c = d->text[pos];
	switch (c) {
	case '(': m = ')'; dir = 1; break;
	case ')': m = '('; dir = -1; break;
	case '[': m = ']'; dir = 1; break;
	case ']': m = '['; dir = -1; break;
	case '{': m = '}'; dir = 1; break;
	case '}': m = '{'; dir = -1; break;
	case '<': m = '>'; dir = 1; break;
	case '>': m = '<'; dir = -1; break;
	default: return -1;
	}
	for (pos += dir; pos >= 0 && pos < d->len; pos += dir) {
		if (d->text[pos] == c) depth++;
		else if (d->text[pos] == m && --depth == 0) return pos;
	}
	return -1;
}

/* ---- view metrics (no drawing: a fixed-pitch grid from the default style's font size) ---- */
static int text_height(Doc *d) { return (d->fontsize * 96 + 71) / 72 + 2; }
static int char_width(Doc *d) { int w = (d->fontsize * 96 * 6 / 10 + 71) / 72; return w > 0 ? w : 1; }
static int margins_width(Doc *d) { int i, w = 0; for (i = 0; i <= SC_MAX_MARGIN; i++) w += d->margins[i]; return w + 1; }
static intptr_t lines_on_screen(Doc *d) { intptr_t n = d->h / text_height(d); return n > 0 ? n : 1; }
static void scroll_to_line(Doc *d, intptr_t line) {
	intptr_t n = lines_on_screen(d);
	if (line < d->first_line) d->first_line = line;
	else if (line >= d->first_line + n) d->first_line = line - n + 1;
	if (d->first_line < 0) d->first_line = 0;
}
static void scroll_caret(Doc *d) { scroll_to_line(d, line_from_pos(d, mainsel(d)->caret)); }

/* ---- editing commands used by keys ---- */
static void clear_selection(Doc *d) {
	intptr_t s = sel_start(d), e = sel_end(d);
	if (e > s && doc_delete(d, s, e - s)) set_empty_sel(d, s);
}
static intptr_t line_indentation(Doc *d, intptr_t line, intptr_t *indent_end) {
	intptr_t i = line_start(d, line), e = line_end(d, line), col = 0;
	int tw = d->tabwidth > 0 ? d->tabwidth : 8;
	for (; i < e && (d->text[i] == ' ' || d->text[i] == '\t'); i++)
		col = d->text[i] == '\t' ? (col / tw + 1) * tw : col + 1;
	if (indent_end) *indent_end = i;
	return col;
}
static intptr_t set_line_indentation(Doc *d, intptr_t line, intptr_t indent) {
	intptr_t s = line_start(d, line), e; char *buf; intptr_t n = 0;
	int tw = d->tabwidth > 0 ? d->tabwidth : 8;
	if (indent < 0) indent = 0;
	line_indentation(d, line, &e);
	buf = malloc((size_t)indent + 1);
	if (d->usetabs) { while (indent >= tw) { buf[n++] = '\t'; indent -= tw; } }
	while (indent-- > 0) buf[n++] = ' ';
	if (e - s != n || memcmp(d->text + s, buf, (size_t)n) != 0) {
		doc_delete(d, s, e - s);
		doc_insert(d, s, buf, n);
	}
	free(buf);
	return s + n;
}
static void key_tab(Doc *d) {
	Sel *m = mainsel(d);
	intptr_t ls = line_from_pos(d, sel_start(d)), le = line_from_pos(d, sel_end(d));
	int step = d->tabwidth > 0 ? d->tabwidth : 8; /* the indent is never set apart from the tab width */
	if (ls != le) {
		/* several lines selected: indent each of them, and select them whole */
		intptr_t l, anchorline = line_from_pos(d, m->anchor), caretline = line_from_pos(d, m->caret);
		int caret_at_start = m->caret == line_start(d, caretline), anchor_at_start = m->anchor == line_start(d, anchorline);
		if (sel_end(d) == line_start(d, le)) le--;
		for (l = ls; l <= le; l++) {
			intptr_t e;
			if (line_start(d, l) == line_end(d, l)) continue;
			set_line_indentation(d, l, line_indentation(d, l, &e) + step);
		}
		if (anchorline < caretline)
			set_sel(d, line_start(d, caret_at_start ? caretline : caretline + 1), line_start(d, anchorline));
		else
			set_sel(d, line_start(d, caretline), line_start(d, anchor_at_start ? anchorline : anchorline + 1));
		return;
	}
	{
		intptr_t line, ind, ie;
		clear_selection(d);
		line = line_from_pos(d, mainsel(d)->caret);
		ind = line_indentation(d, line, &ie);
		if (d->tabindents && mainsel(d)->caret <= ie) {
			set_empty_sel(d, set_line_indentation(d, line, ind - ind % step + step));
			return;
		}
		if (d->usetabs) {
			if (doc_insert(d, mainsel(d)->caret, "\t", 1)) set_empty_sel(d, mainsel(d)->caret + 1);
		} else {
			int tw = d->tabwidth > 0 ? d->tabwidth : 8;
			intptr_t n = tw - column_of(d, mainsel(d)->caret) % tw;
			char sp[256];
			if (n < 1) n = tw;
			if (n > 255) n = 255;
			memset(sp, ' ', (size_t)n);
			if (doc_insert(d, mainsel(d)->caret, sp, n)) set_empty_sel(d, mainsel(d)->caret + n);
		}
	}
}
static void key_down(Doc *d, int vk) {
	int shift = 0;
	Sel *m;
	intptr_t pos, line;
	if (g_host) shift = (g_host(HOST_KEYSTATE, NULL, VK_SHIFT, 0, 0) & 0x8000) != 0;
	if (d->nsel > 1) { Sel keep = *mainsel(d); d->nsel = 1; d->mainsel = 0; d->sels[0] = keep; }
	m = mainsel(d);
	switch (vk) {
	case VK_LEFT:
	case VK_RIGHT:
		if (!shift && m->caret != m->anchor) {
			pos = vk == VK_LEFT ? sel_start(d) : sel_end(d);
		} else {
			pos = m->caret + (vk == VK_LEFT ? -1 : 1);
			if (is_crlf(d, pos - 1)) pos += vk == VK_LEFT ? -1 : 1;
		}
		pos = clamp(d, pos);
		if (shift) m->caret = pos; else set_empty_sel(d, pos);
		break;
	case VK_UP:
	case VK_DOWN:
		line = line_from_pos(d, m->caret) + (vk == VK_UP ? -1 : 1);
		if (line < 0) line = 0;
		if (line >= line_count(d)) line = line_count(d) - 1;
		pos = pos_at_column(d, line, d->last_col);
		if (shift) m->caret = pos; else set_empty_sel(d, pos);
		break;
	case VK_HOME: {
		intptr_t ie;
		line = line_from_pos(d, m->caret);
		line_indentation(d, line, &ie);
		pos = m->caret == ie ? line_start(d, line) : ie;
		if (shift) m->caret = pos; else set_empty_sel(d, pos);
		break;
	}
	case VK_END:
		pos = line_end(d, line_from_pos(d, m->caret));
		if (shift) m->caret = pos; else set_empty_sel(d, pos);
		break;
	case VK_TAB:
		key_tab(d);
		break;
	case VK_RETURN:
		/* Scintilla's NEWLINE: end of line in CRLF mode, then one SCN_CHARADDED per character */
		clear_selection(d);
		if (doc_insert(d, mainsel(d)->caret, "\r\n", 2)) {
			set_empty_sel(d, mainsel(d)->caret + 2);
			queue_note(d, SCN_CHARADDED, '\r');
			queue_note(d, SCN_CHARADDED, '\n');
		}
		break;
	case VK_BACK:
		if (m->caret != m->anchor) clear_selection(d);
		else if (m->caret > 0) {
			pos = m->caret;
			if (is_crlf(d, pos - 2)) { if (doc_delete(d, pos - 2, 2)) set_empty_sel(d, pos - 2); }
			else if (doc_delete(d, pos - 1, 1)) set_empty_sel(d, pos - 1);
		}
		break;
	case VK_DELETE:
		if (m->caret != m->anchor) clear_selection(d);
		else if (m->caret < d->len) doc_delete(d, m->caret, is_crlf(d, m->caret) ? 2 : 1);
		break;
	default:
		return;
	}
	scroll_caret(d);
}

/* ---- message dispatch for the editor windows ---- */
static LRESULT sci_message(Doc *d, unsigned int msg, WPARAM wp, LPARAM lp) {
	intptr_t w = (intptr_t)wp;
	Sel *m = mainsel(d);
	switch (msg) {
	/* text */
	case SCI_SETTEXT:
		if (!lp) return 0;
		d->group_depth++;
		doc_delete(d, 0, d->len);
		set_empty_sel(d, 0);
		doc_insert(d, 0, (const char *)lp, (intptr_t)strlen((const char *)lp));
		d->group_depth--;
		return 1;
	case SCI_GETTEXT: {
		intptr_t n;
		if (!lp) return d->len + 1;
		if (w <= 0) return 0;
		n = w - 1 < d->len ? w - 1 : d->len;
		memcpy((char *)lp, d->text, (size_t)n);
		((char *)lp)[n] = 0;
		return n;
	}
	case SCI_GETTEXTLENGTH:
	case SCI_GETLENGTH:
		return d->len;
	case SCI_GETCHARAT:
		return (w >= 0 && w < d->len) ? (LRESULT)(signed char)d->text[w] : 0;
	case SCI_GETLINE: {
		intptr_t s, e;
		if (w < 0 || w >= line_count(d)) return 0;
		s = line_start(d, w); e = line_start(d, w + 1);
		if (lp) memcpy((char *)lp, d->text + s, (size_t)(e - s));
		return e - s;
	}
	case SCI_LINELENGTH:
		if (w < 0 || w >= line_count(d)) return 0;
		return line_start(d, w + 1) - line_start(d, w);
	case SCI_ADDTEXT:
		if (!lp || w <= 0) return 0;
		if (doc_insert(d, m->caret, (const char *)lp, w)) set_empty_sel(d, m->caret + w);
		return 0;
	case SCI_APPENDTEXT:
		if (lp) doc_insert(d, d->len, (const char *)lp, w);
		return 0;
	case SCI_INSERTTEXT: {
		intptr_t at = w == -1 ? m->caret : w, cur = m->caret, n;
		if (!lp) return 0;
		at = clamp(d, at);
		n = doc_insert(d, at, (const char *)lp, (intptr_t)strlen((const char *)lp));
		if (cur > at) cur += n;
		set_empty_sel(d, cur);
		return 0;
	}
	case SCI_CLEARALL:
		doc_delete(d, 0, d->len);
		set_empty_sel(d, 0);
		d->first_line = 0;
		return 0;
	case SCI_SETREADONLY: d->readonly = w != 0; return 0;
	case SCI_GETSELTEXT: {
		intptr_t s = sel_start(d), e = sel_end(d);
		if (lp) { memcpy((char *)lp, d->text + s, (size_t)(e - s)); ((char *)lp)[e - s] = 0; }
		return e - s + 1;
	}
	case SCI_COPYRANGE: {
		intptr_t s = clamp(d, w), e = clamp(d, lp);
		if (e < s) { intptr_t t = s; s = e; e = t; }
		free(g_clip);
		g_clip = malloc((size_t)(e - s) + 1);
		memcpy(g_clip, d->text + s, (size_t)(e - s));
		g_cliplen = e - s;
		return 0;
	}
	case SCI_CUT:
	case SCI_COPY: {
		intptr_t s = sel_start(d), e = sel_end(d);
		if (e == s) return 0;
		free(g_clip);
		g_clip = malloc((size_t)(e - s) + 1);
		memcpy(g_clip, d->text + s, (size_t)(e - s));
		g_cliplen = e - s;
		if (msg == SCI_CUT && !d->readonly) {
			d->group_depth++;
			clear_selection(d);
			d->group_depth--;
			scroll_caret(d);
		}
		return 0;
	}
	case SCI_PASTE:
		if (d->readonly || !g_clip) return 0;
		d->group_depth++;
		clear_selection(d);
		if (doc_insert(d, mainsel(d)->caret, g_clip, g_cliplen)) set_empty_sel(d, mainsel(d)->caret + g_cliplen);
		d->group_depth--;
		scroll_caret(d);
		return 0;

	/* undo and save point */
	case SCI_UNDO: undo(d); scroll_caret(d); return 0;
	case SCI_REDO: redo(d); scroll_caret(d); return 0;
	case SCI_BEGINUNDOACTION: d->group_depth++; return 0;
	case SCI_ENDUNDOACTION: if (d->group_depth > 0) d->group_depth--; return 0;
	case SCI_EMPTYUNDOBUFFER: empty_undo(d); return 0;
	case SCI_SETUNDOCOLLECTION: d->collect = w != 0; return 0;
	case SCI_SETSAVEPOINT:
		d->savepoint = d->current;
		d->open = 0;
		queue_note(d, SCN_SAVEPOINTREACHED, 0);
		return 0;

	/* positions and lines */
	case SCI_GETCURRENTPOS: return m->caret;
	case SCI_GETANCHOR: return m->anchor;
	case SCI_SETCURRENTPOS: set_sel(d, w, m->anchor); return 0;
	case SCI_SETANCHOR: set_sel(d, m->caret, w); return 0;
	case SCI_GOTOPOS:
		set_empty_sel(d, w);
		scroll_caret(d);
		return 0;
	case SCI_GOTOLINE:
		if (w > line_count(d)) w = line_count(d);
		if (w < 0) w = 0;
		set_empty_sel(d, line_start(d, w));
		scroll_caret(d);
		return 0;
	case SCI_LINEFROMPOSITION: return line_from_pos(d, w);
	case SCI_POSITIONFROMLINE:
		if (w < 0) w = line_from_pos(d, sel_start(d));
		if (w == 0) return 0;
		if (w > line_count(d)) return -1;
		return line_start(d, w);
	case SCI_GETLINEENDPOSITION: return line_end(d, w);
	case SCI_GETLINECOUNT: return line_count(d);
	case SCI_GETFIRSTVISIBLELINE: return d->first_line;
	case SCI_LINESONSCREEN: return lines_on_screen(d);
	case SCI_LINESCROLL:
		d->xoffset += w * char_width(d);
		if (d->xoffset < 0) d->xoffset = 0;
		d->first_line += lp;
		if (d->first_line > line_count(d) - 1) d->first_line = line_count(d) - 1;
		if (d->first_line < 0) d->first_line = 0;
		return 1;
	case SCI_SCROLLCARET: scroll_caret(d); return 0;
	case SCI_ENSUREVISIBLEENFORCEPOLICY:
		if (w >= 0 && w < line_count(d)) scroll_to_line(d, w);
		return 0;
	case SCI_POINTXFROMPOSITION:
		return margins_width(d) - d->xoffset + column_of(d, clamp(d, lp)) * char_width(d);
	case SCI_POINTYFROMPOSITION:
		return (line_from_pos(d, clamp(d, lp)) - d->first_line) * text_height(d);
	case SCI_CHARPOSITIONFROMPOINTCLOSE: {
		intptr_t line = d->first_line + lp / text_height(d), col;
		if (w < margins_width(d) || lp < 0 || line >= line_count(d)) return -1;
		col = (w - margins_width(d) + d->xoffset) / char_width(d);
		if (pos_at_column(d, line, col) >= line_end(d, line) && column_of(d, line_end(d, line)) <= col) return -1;
		return pos_at_column(d, line, col);
	}
	case SCI_TEXTHEIGHT: return text_height(d);
	case SCI_BRACEMATCH: return brace_match(d, w);
	case SCI_GETFOLDPARENT: return -1; /* no fold levels are kept (nothing is drawn to fold): no line has a fold parent */

	/* selection */
	case SCI_GETSELECTIONSTART: return sel_start(d);
	case SCI_GETSELECTIONEND: return sel_end(d);
	case SCI_SETSELECTIONSTART: set_sel(d, m->caret > w ? m->caret : w, w); return 0;
	case SCI_SETSELECTIONEND: set_sel(d, w, m->anchor < w ? m->anchor : w); return 0;
	case SCI_SELECTALL: d->nsel = 1; d->mainsel = 0; set_sel(d, d->len, 0); return 0;
	case SCI_SETEMPTYSELECTION: set_empty_sel(d, w); return 0;
	case SCI_ADDSELECTION:
		d->sels = grow(d->sels, &d->selcap, d->nsel + 1, sizeof(Sel));
		d->sels[d->nsel].caret = clamp(d, w);
		d->sels[d->nsel].anchor = clamp(d, lp);
		d->mainsel = d->nsel++;
		return 0;
	case SCI_SETMAINSELECTION: if (w >= 0 && w < d->nsel) d->mainsel = (int)w; return 0;
	case SCI_GETMAINSELECTION: return d->mainsel;
	case SCI_GETSELECTIONNANCHOR: return (w >= 0 && w < d->nsel) ? d->sels[w].anchor : 0;
	case SCI_GETSELECTIONNSTART:
		if (w < 0 || w >= d->nsel) return 0;
		return d->sels[w].caret < d->sels[w].anchor ? d->sels[w].caret : d->sels[w].anchor;

	/* search */
	case SCI_SETTARGETSTART: d->tstart = w; return 0;
	case SCI_SETTARGETEND: d->tend = w; return 0;
	case SCI_SETSEARCHFLAGS: d->sflags = (int)w; return 0;
	case SCI_SEARCHINTARGET: {
		intptr_t p;
		if (!lp) return -1;
		p = find_text(d, d->tstart, d->tend, (const char *)lp, w, d->sflags);
		if (p >= 0) { d->tstart = p; d->tend = p + w; }
		return p;
	}
	case SCI_REPLACETARGET: {
		intptr_t n = w == -1 ? (intptr_t)(lp ? strlen((const char *)lp) : 0) : w;
		intptr_t s = clamp(d, d->tstart < d->tend ? d->tstart : d->tend), e = clamp(d, d->tstart < d->tend ? d->tend : d->tstart);
		if (d->readonly) return 0;
		d->group_depth++;
		doc_delete(d, s, e - s);
		doc_insert(d, s, (const char *)lp, n);
		d->group_depth--;
		d->tstart = s; d->tend = s + n;
		return n;
	}

	/* markers */
	case SCI_MARKERADD:
		if (w < 0 || w >= line_count(d) || lp < 0 || lp > MARKER_MAX) return -1;
		d->markers = grow(d->markers, &d->markercap, d->nmarkers + 1, sizeof(Marker));
		d->markers[d->nmarkers].handle = ++d->next_handle;
		d->markers[d->nmarkers].number = (int)lp;
		d->markers[d->nmarkers].line = (int)w;
		d->nmarkers++;
		return d->next_handle;
	case SCI_MARKERDELETE: {
		int k, j;
		for (k = 0; k < d->nmarkers; k++)
			if (d->markers[k].line == w && (lp == -1 || d->markers[k].number == lp)) {
				for (j = k; j + 1 < d->nmarkers; j++) d->markers[j] = d->markers[j + 1];
				d->nmarkers--;
				if (lp != -1) break;
				k--;
			}
		return 0;
	}
	case SCI_MARKERDELETEALL: {
		int k, n = 0;
		for (k = 0; k < d->nmarkers; k++)
			if (!(w == -1 || d->markers[k].number == w)) d->markers[n++] = d->markers[k];
		d->nmarkers = n;
		return 0;
	}
	case SCI_MARKERNEXT: {
		int k; intptr_t best = -1;
		for (k = 0; k < d->nmarkers; k++) {
			intptr_t l = d->markers[k].line;
			if (!((unsigned)lp & (1u << d->markers[k].number))) continue;
			if (l >= w && (best < 0 || l < best)) best = l;
		}
		return best;
	}

	/* settings that are read back */
	case SCI_SETTABWIDTH: if (w > 0) d->tabwidth = (int)w; return 0;
	case SCI_GETTABWIDTH: return d->tabwidth;
	case SCI_SETUSETABS: d->usetabs = w != 0; return 0;
	case SCI_GETUSETABS: return d->usetabs;
	case SCI_GETINDENT: return 0; /* never set: indentation follows the tab width */
	case SCI_SETTABINDENTS: d->tabindents = w != 0; return 0;
	case SCI_STYLESETSIZE: if (w == STYLE_DEFAULT && lp > 0) d->fontsize = (int)lp; return 0;
	case SCI_SETMARGINWIDTHN: if (w >= 0 && w <= SC_MAX_MARGIN) d->margins[w] = (int)lp; return 0;
	case SCI_SETFOCUS:
		if (w) g_focus = (HWND)d; else if (g_focus == (HWND)d) g_focus = NULL;
		return 0;

	/* keys the program forwards */
	case WM_KEYDOWN:
		key_down(d, (int)wp);
		return 0;
	case WM_KEYUP:
		return 0;
	default:
		return 0;
	}
}

/* Delivers what the documents queued, once the outermost call has returned. Calls the host
 * made while delivering queue again and are delivered in the next round, never nested. */
static void deliver(Doc *d, int code, int ch, int updated) {
	SCNotification scn;
	memset(&scn, 0, sizeof scn);
	scn.nmhdr.hwndFrom = (HWND)d;
	scn.nmhdr.idFrom = d->id;
	scn.nmhdr.code = (unsigned int)code;
	scn.ch = ch;
	scn.updated = updated;
	if (code == SCN_CHARADDED) scn.position = (int)mainsel(d)->caret;
	if (g_host && d->parent) g_host(HOST_SEND, d->parent, WM_NOTIFY, (intptr_t)d->id, (intptr_t)&scn);
}
static void flush(void) {
	int round, i, busy = 1;
	t_depth++;
	for (round = 0; busy && round < 16; round++) {
		busy = 0;
		for (i = 0; i < g_ndocs; i++) {
			Doc *d = g_docs[i];
			Pending *p; int n, k, ui;
			if (!d->npend && !d->need_ui) continue;
			busy = 1;
			p = d->pend; n = d->npend;
			d->pend = NULL; d->npend = 0; d->pendcap = 0;
			ui = d->need_ui; d->need_ui = 0;
			unlock();
			for (k = 0; k < n; k++) deliver(d, p[k].code, p[k].ch, 0);
			if (ui) deliver(d, SCN_UPDATEUI, 0, ui);
			free(p);
			lock();
		}
	}
	t_depth--;
}

static LRESULT doc_send(Doc *d, unsigned int msg, WPARAM wp, LPARAM lp) {
	Sel before = *mainsel(d);
	unsigned long ver = d->version;
	int nsel = d->nsel, msel = d->mainsel;
	intptr_t first = d->first_line, xoff = d->xoffset;
	LRESULT r;
	t_depth++;
	r = sci_message(d, msg, wp, lp);
	end_step(d);
	t_depth--;
	if (ver != d->version) d->need_ui |= SC_UPDATE_CONTENT;
	if (before.caret != mainsel(d)->caret || before.anchor != mainsel(d)->anchor || nsel != d->nsel || msel != d->mainsel)
		d->need_ui |= SC_UPDATE_SELECTION;
	if (first != d->first_line) d->need_ui |= SC_UPDATE_V_SCROLL;
	if (xoff != d->xoffset) d->need_ui |= SC_UPDATE_H_SCROLL;
	/* the column kept for Up/Down follows every other caret move */
	if (before.caret != mainsel(d)->caret && !(msg == WM_KEYDOWN && (wp == VK_UP || wp == VK_DOWN)))
		d->last_col = column_of(d, mainsel(d)->caret);
	if (t_depth == 0) flush();
	return r;
}

/* ================= exported user32 / kernel32 functions ================= */

LRESULT SendMessage(HWND hWnd, unsigned int msg, WPARAM wParam, LPARAM lParam) {
	Doc *d;
	LRESULT r;
	if (!hWnd) return 0;
	lock();
	d = doc_of(hWnd);
	if (d) { r = doc_send(d, msg, wParam, lParam); unlock(); return r; }
	unlock();
	return g_host ? g_host(HOST_SEND, hWnd, msg, (intptr_t)wParam, lParam) : 0;
}

/* The program posts only to its own (Mono's) windows. wParam and lParam are ints, as the
 * program declares them. */
int PostMessage(HWND hWnd, unsigned int msg, int wParam, int lParam) {
	if (!hWnd) return 0;
	return g_host ? (int)g_host(HOST_POST, hWnd, msg, wParam, lParam) : 0;
}

/* Only the Scintilla library is known; anything else is not found. */
int LoadLibrary(const char *name) {
	const char *p, *base = name;
	if (!name) return 0;
	for (p = name; *p; p++) if (*p == '/' || *p == '\\') base = p + 1;
	if (strncasecmp(base, "SciLexer", 8) == 0 || strncasecmp(base, "Scintilla", 9) == 0) return 0x5C1;
	return 0;
}

HWND CreateWindowEx(int exStyle, const char *className, const char *windowName, unsigned int style,
	int x, int y, int w, int h, HWND parent, HWND menu, HWND instance, void *param) {
	Doc *d;
	(void)exStyle; (void)windowName; (void)instance; (void)param;
	if (!className || strcasecmp(className, "Scintilla") != 0) return NULL;
	d = calloc(1, sizeof(Doc));
	d->parent = parent;
	d->id = (uintptr_t)menu;
	d->style = style;
	d->visible = (style & 0x10000000u) != 0;
	d->enabled = (style & 0x08000000u) == 0;
	d->x = x; d->y = y; d->w = w; d->h = h;
	d->cap = 64; d->text = calloc(1, (size_t)d->cap);
	d->lines_dirty = 1;
	d->selcap = 4; d->sels = calloc((size_t)d->selcap, sizeof(Sel)); d->nsel = 1;
	d->tabwidth = 8; d->usetabs = 1; d->fontsize = 10;
	d->margins[1] = 16;
	d->collect = 1;
	lock();
	g_docs = grow(g_docs, &g_doccap, g_ndocs + 1, sizeof(Doc *));
	g_docs[g_ndocs++] = d;
	unlock();
	return (HWND)d;
}

HWND SetParent(HWND child, HWND parent) {
	Doc *d; HWND old = NULL;
	lock();
	d = doc_of(child);
	if (d) { old = d->parent; d->parent = parent; }
	unlock();
	return old;
}
HWND GetParent(HWND h) {
	Doc *d; HWND p = NULL;
	lock();
	d = doc_of(h);
	if (d) p = d->parent;
	unlock();
	return p;
}
int ShowWindow(HWND h, int cmd) {
	Doc *d; int was = 0;
	lock();
	d = doc_of(h);
	if (d) { was = d->visible; d->visible = cmd != 0; }
	unlock();
	return was;
}
/* Returns non-zero when the window was disabled before, as Win32 does. */
int EnableWindow(HWND h, int enable) {
	Doc *d; int was = 0;
	lock();
	d = doc_of(h);
	if (d) { was = !d->enabled; d->enabled = enable != 0; }
	unlock();
	return was;
}
unsigned int SetWindowLong(HWND h, int index, unsigned int value) {
	Doc *d; unsigned int old = 0;
	lock();
	d = doc_of(h);
	if (d) {
		switch (index) {
		case GWL_STYLE: old = d->style; d->style = value; d->enabled = (value & 0x08000000u) == 0; break;
		case GWL_HWNDPARENT: old = (unsigned int)(uintptr_t)d->owner; d->owner = (HWND)(uintptr_t)value; break;
		}
	}
	unlock();
	return old;
}
int SetWindowPos(HWND h, HWND after, int x, int y, int cx, int cy, unsigned int flags) {
	Doc *d; int ok = 0;
	(void)after;
	lock();
	d = doc_of(h);
	if (d) {
		/* the program moves and sizes its editors with SWP_SHOWWINDOW only */
		d->x = x; d->y = y; d->w = cx; d->h = cy;
		if (flags & 0x0040) d->visible = 1;                   /* SWP_SHOWWINDOW */
		ok = 1;
	}
	unlock();
	return ok;
}
HWND GetFocus(void) {
	if (g_focus) return g_focus;
	return g_host ? (HWND)g_host(HOST_GETFOCUS, NULL, 0, 0, 0) : NULL;
}
HWND SetFocus(HWND h) {
	HWND prev = GetFocus();
	Doc *d;
	if (!h) return prev;
	lock();
	d = doc_of(h);
	unlock();
	if (d) g_focus = h;
	else { g_focus = NULL; if (g_host) g_host(HOST_SETFOCUS, h, 0, 0, 0); }
	return prev;
}
/* One window at a time may be locked; 0 releases the lock. Nothing is drawn here either way. */
int LockWindowUpdate(HWND h) {
	if (h && g_locked && g_locked != h) return 0;
	g_locked = h;
	return 1;
}
int RealGetWindowClass(HWND h, char *buf, int size) {
	const char *name = "";
	int n;
	lock();
	if (doc_of(h)) name = "Scintilla";
	unlock();
	if (!buf || size <= 0) return 0;
	n = (int)strlen(name);
	if (n > size - 1) n = size - 1;
	memcpy(buf, name, (size_t)n);
	buf[n] = 0;
	return n;
}
typedef LRESULT (*WNDPROC)(HWND, unsigned int, WPARAM, LPARAM);
LRESULT CallWindowProc(void *prev, HWND h, unsigned int msg, WPARAM w, LPARAM l) {
	if (prev) return ((WNDPROC)prev)(h, msg, w, l);
	return SendMessage(h, msg, w, l);
}
