/*
 * ijp stand-in (libijp.so, mapped from "ijp.dll" by App.config).
 *
 * Replaces the program's native C interpreter and debugger engine, ijp.dll, which is not part of
 * the sources. It does not interpret C itself: it hands the real work on to Debian's tools.
 *  - compile(): runs gcc in the C locale (debug information, no PIE, no column numbers) and passes
 *    its messages to the callbacks; switches that this gcc refuses (the MinGW engine's -gstabs+,
 *    -mthreads, -mno-cygwin ...) are dropped.
 *  - debug(): returns at once and runs the built program under gdb's machine interface
 *    (gdb --interpreter=mi2) on its own thread, with the program's terminal in an xterm window of
 *    its own (Detach Console on; the window closes at the end of the run) or on a pseudo-terminal
 *    whose output goes to the out callback. At each stop the engine's variable records are
 *    computed through gdb (ptype, ptype/o, the debugged process's memory) and go to the program
 *    in the engine's order: struct info (the structs and unions the variables use), globals (of
 *    the user's sources), the string-literal range (.rodata), the stack meter (the stack's top,
 *    its size limit, $sp), yacc (line, path, the locals of every user frame, main as frame 0),
 *    then the dynamic-memory callback (the heap blocks that the program's malloc, calloc and
 *    realloc left live, from heap.c). The engine's target had 4-byte pointers: pointers and
 *    stack addresses go as their low 32 bits (the program is built without PIE, so its image,
 *    data and brk heap lie below 4 GB). Values are written as BitReader reads them; a long,
 *    8 bytes here, is sent as its low 4. Fatal signals become the crash callback; the end of the
 *    program (or stop_debug) becomes the finish callback.
 *  - step/into/outta/continue_debug/break_debug map to gdb's next/step/finish/continue/interrupt;
 *    set_breakpoint adds (op 0) or removes (op 1) a breakpoint at any time.
 *  - read_memory reads the debugged process, putting the stack's high bits back on an address in
 *    the stack; get_stack_dir tells how the stack grows.
 *  - AutomaticIndentation indents a new editor line through the editor window's messages
 *    (SendMessage of libuser32.so, the user32 stand-in next to this library).
 *
 * Needs the Debian packages gcc, gdb and xterm.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdarg.h>
#include <stdint.h>
#include <ctype.h>
#include <unistd.h>
#include <fcntl.h>
#include <errno.h>
#include <poll.h>
#include <signal.h>
#include <spawn.h>
#include <termios.h>
#include <pthread.h>
#include <dlfcn.h>
#include <libgen.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <sys/uio.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <sys/time.h>
#include <sys/resource.h>

extern char **environ;

typedef void (*callback)(unsigned char *buf, int len);
typedef void (*string_literal_callback)(unsigned int addr1, unsigned int addr2);

/* ------------------------------------------------------------------ small string buffer */

typedef struct { char *p; size_t n, cap; } sbuf;

static void sb_addn(sbuf *b, const char *s, size_t n)
{
	if (b->n + n + 1 > b->cap) {
		b->cap = (b->n + n + 1) * 2 + 64;
		b->p = realloc(b->p, b->cap);
	}
	memcpy(b->p + b->n, s, n);
	b->n += n;
	b->p[b->n] = 0;
}
static void sb_add(sbuf *b, const char *s) { sb_addn(b, s, strlen(s)); }
static void sb_addf(sbuf *b, const char *fmt, ...)
{
	char *t = NULL;
	va_list ap;
	va_start(ap, fmt);
	if (vasprintf(&t, fmt, ap) >= 0) { sb_add(b, t); free(t); }
	va_end(ap);
}
/* A word for /bin/sh, in single quotes. */
static void sb_addq(sbuf *b, const char *s)
{
	sb_add(b, "'");
	for (; *s; s++) {
		if (*s == '\'') sb_add(b, "'\\''");
		else sb_addn(b, s, 1);
	}
	sb_add(b, "'");
}
/* A C string for gdb's MI. */
static void sb_addc(sbuf *b, const char *s)
{
	sb_add(b, "\"");
	for (; *s; s++) {
		if (*s == '"' || *s == '\\') sb_addn(b, "\\", 1);
		sb_addn(b, s, 1);
	}
	sb_add(b, "\"");
}
static const char *nz(const char *s) { return s ? s : ""; }

/* The program's paths may use '\' (Windows spelling, mapped by MONO_IOMAP): gcc gets '/'. */
static char *slashes(const char *s)
{
	char *t = strdup(nz(s)), *p;
	for (p = t; *p; p++) if (*p == '\\') *p = '/';
	return t;
}

/* The sources of the last compile: the path gcc got (absolute, '/') and the program's own
   spelling, so that stops and messages name files the way the editor tabs do. */
typedef struct { char *norm, *real, *orig; } srcpath;
static srcpath *g_srcs;
static int g_nsrcs;
static pthread_mutex_t g_src_lock = PTHREAD_MUTEX_INITIALIZER;

static const char *ui_path(const char *path)
{
	char *r = realpath(path, NULL);
	const char *res = path;
	int i;
	pthread_mutex_lock(&g_src_lock);
	for (i = 0; i < g_nsrcs; i++)
		if (!strcmp(g_srcs[i].norm, path) || (r && g_srcs[i].real && !strcmp(g_srcs[i].real, r))) {
			res = g_srcs[i].orig;
			break;
		}
	pthread_mutex_unlock(&g_src_lock);
	free(r);
	return res;
}

/* ------------------------------------------------------------------ compile */

/* Does this gcc accept the switch? Tried on an empty translation unit. */
static int gcc_accepts(const char *sw)
{
	sbuf c = {0};
	int ok;
	sb_add(&c, "gcc ");
	sb_addq(&c, sw);
	sb_add(&c, " -c -x c /dev/null -o /dev/null >/dev/null 2>&1");
	ok = system(c.p) == 0;
	free(c.p);
	return ok;
}

static int g_detach;

int compile(const char *sources, const char *libs, const char *outName, const char *incs,
            const char *libDirs, unsigned char detach, const char *switches, callback out, callback err)
{
	sbuf cmd = {0}, text = {0};
	char *dir, *tmp, *tok, *save;
	char line[4096];
	int errors = 0, status, i;
	FILE *p;
	Dl_info self;

	g_detach = detach; /* the Detach Console setting, for the next debug session */
	tmp = slashes(outName);
	dir = strdup(dirname(tmp));
	free(tmp);

	sb_add(&cmd, "LC_ALL=C gcc -g -O0 -no-pie -fno-show-column -fno-diagnostics-show-caret -fdiagnostics-color=never");
	tmp = strdup(nz(switches));
	for (tok = strtok_r(tmp, " \t", &save); tok; tok = strtok_r(NULL, " \t", &save)) {
		if (gcc_accepts(tok)) { sb_add(&cmd, " "); sb_addq(&cmd, tok); }
	}
	free(tmp);
	/* Sources relative to the project file are made absolute, so diagnostics and debug
	   information carry full paths. */
	pthread_mutex_lock(&g_src_lock);
	for (i = 0; i < g_nsrcs; i++) { free(g_srcs[i].norm); free(g_srcs[i].real); free(g_srcs[i].orig); }
	g_nsrcs = 0;
	tmp = strdup(nz(sources));
	for (tok = strtok_r(tmp, " \t", &save); tok; tok = strtok_r(NULL, " \t", &save)) {
		sbuf a = {0};
		char *sl = slashes(tok);
		if (sl[0] == '/') sb_add(&a, sl);
		else sb_addf(&a, "%s/%s", dir, sl);
		free(sl);
		sb_add(&cmd, " ");
		sb_addq(&cmd, a.p);
		g_srcs = realloc(g_srcs, sizeof(srcpath) * (g_nsrcs + 1));
		g_srcs[g_nsrcs].norm = a.p;
		g_srcs[g_nsrcs].real = realpath(a.p, NULL);
		g_srcs[g_nsrcs].orig = strdup(tok[0] == '/' ? tok : a.p);
		g_nsrcs++;
	}
	pthread_mutex_unlock(&g_src_lock);
	free(tmp);
	sb_add(&cmd, " -o ");
	{ char *o = slashes(outName); sb_addq(&cmd, o); free(o); }
	/* -I"dir" and -L"dir" arrive quoted for a shell. */
	tmp = slashes(incs);
	sb_add(&cmd, " ");
	sb_add(&cmd, tmp);
	free(tmp);
	tmp = slashes(libDirs);
	sb_add(&cmd, " ");
	sb_add(&cmd, tmp);
	free(tmp);
	tmp = slashes(libs);
	for (tok = strtok_r(tmp, " \t", &save); tok; tok = strtok_r(NULL, " \t", &save)) {
		sb_add(&cmd, " ");
		if (tok[0] == '-' || strchr(tok, '.') || strchr(tok, '/')) sb_addq(&cmd, tok);
		else { sb_add(&cmd, "-l"); sb_addq(&cmd, tok); }
	}
	free(tmp);
	/* The user's malloc/calloc/realloc/free go through libheap.so next to this library (heap.c). */
	dladdr((void *)compile, &self);
	tmp = strdup(self.dli_fname);
	sb_add(&cmd, " -Wl,--wrap=malloc,--wrap=calloc,--wrap=realloc,--wrap=free -lheap -L");
	sb_addq(&cmd, dirname(tmp));
	sb_add(&cmd, " -Wl,-rpath,");
	sb_addq(&cmd, tmp);
	free(tmp);
	sb_add(&cmd, " 2>&1");

	p = popen(cmd.p, "r");
	if (!p) {
		sb_add(&text, "cannot run gcc\n");
		errors = 1;
	}
	else {
		while (fgets(line, sizeof line, p)) {
			char *c = strchr(line, ':');
			/* "path:line: ..." names the source the program's way */
			if (c && c > line) {
				*c = 0;
				sb_add(&text, ui_path(line));
				*c = ':';
				sb_add(&text, c);
			}
			else sb_add(&text, line);
			if (strstr(line, "error:")) errors++;
		}
		status = pclose(p);
		if (status != 0 && errors == 0) errors = 1;
	}
	if (!text.p) sb_add(&text, "");
	/* The error callback replaces the Build pane's text: it gets every message at once. */
	if (errors > 0) { if (err) err((unsigned char *)text.p, (int)text.n); }
	else if (text.n > 0 && out) out((unsigned char *)text.p, (int)text.n);
	free(text.p);
	free(cmd.p);
	free(dir);
	return errors;
}

/* ------------------------------------------------------------------ debug session */

typedef struct { char *file; int line; } bpoint;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static bpoint *g_bps;
static int g_nbps;

static struct {
	int active;          /* a session thread exists and has not ended */
	int gdb_ready;       /* gdb takes commands */
	int running;         /* the program runs (gdb said *running) */
	int stop_requested;
	int user_break;
	pid_t gdb_pid;
	int to_gdb;
	FILE *from_gdb;
	int pty;
	volatile int pty_done;
	pid_t inferior;
	pthread_t thr, pty_thr;
	int have_thr;
	int io_fd, prompt_fd;
	char *exe, *args;
	int exec_type;
	callback yacc, globals, out, structInfo, dynMem, finish, crash, stackmeter;
	string_literal_callback strLit;
	int token;
} S;

static pid_t g_last_inferior;

/* Caller holds g_lock. */
static void send_cmd_locked(const char *cmd)
{
	size_t n = strlen(cmd);
	if (S.to_gdb < 0) return;
	if (write(S.to_gdb, cmd, n) < 0 || write(S.to_gdb, "\n", 1) < 0) { /* gdb is gone */ }
}
static void send_cmd(const char *cmd)
{
	pthread_mutex_lock(&g_lock);
	send_cmd_locked(cmd);
	pthread_mutex_unlock(&g_lock);
}

static void bp_cmd_locked(int op, const char *file, int line)
{
	sbuf c = {0}, loc = {0};
	sb_addf(&loc, "%s:%d", file, line);
	if (op == 0) {
		sb_add(&c, "-break-insert -f ");
		sb_addc(&c, loc.p);
	}
	else {
		sbuf cl = {0};
		sb_add(&cl, "clear ");
		sb_add(&cl, loc.p);
		sb_add(&c, "-interpreter-exec console ");
		sb_addc(&c, cl.p);
		free(cl.p);
	}
	send_cmd_locked(c.p);
	free(c.p);
	free(loc.p);
}

void set_breakpoint(int op, const char *file, int line)
{
	int i, found = -1;
	if (!file) return;
	pthread_mutex_lock(&g_lock);
	for (i = 0; i < g_nbps; i++)
		if (g_bps[i].line == line && strcmp(g_bps[i].file, file) == 0) { found = i; break; }
	if (op == 0 && found < 0) {
		g_bps = realloc(g_bps, sizeof(bpoint) * (g_nbps + 1));
		g_bps[g_nbps].file = strdup(file);
		g_bps[g_nbps].line = line;
		g_nbps++;
		if (S.active && S.gdb_ready) bp_cmd_locked(0, file, line);
	}
	else if (op == 1 && found >= 0) {
		free(g_bps[found].file);
		g_bps[found] = g_bps[--g_nbps];
		if (S.active && S.gdb_ready) bp_cmd_locked(1, file, line);
	}
	pthread_mutex_unlock(&g_lock);
}

/* --- reading gdb's MI records */

/* Value of key="..." in s (searched up to end, or the whole string), unescaped into out. */
static int mi_get(const char *s, const char *end, const char *key, char *out, size_t n)
{
	size_t kl = strlen(key);
	const char *p = s;
	while ((p = strstr(p, key)) != NULL && (!end || p < end)) {
		if ((p == s || p[-1] == ',' || p[-1] == '{' || p[-1] == '*' || p[-1] == '^' || p[-1] == '=')
		    && p[kl] == '=' && p[kl + 1] == '"') {
			size_t o = 0;
			p += kl + 2;
			while (*p && *p != '"') {
				char c = *p++;
				if (c == '\\' && *p) {
					c = *p++;
					if (c == 'n') c = '\n';
					else if (c == 't') c = '\t';
				}
				if (o + 1 < n) out[o++] = c;
			}
			out[o] = 0;
			return 1;
		}
		p += kl;
	}
	if (n) out[0] = 0;
	return 0;
}

/* A frame of the user's program: its source file is an absolute path that exists. */
static int user_source(const char *fullname)
{
	return fullname[0] == '/' && access(fullname, R_OK) == 0;
}

static void handle_line(char *line);

static sbuf g_cons; /* what gdb's console printed for the last mi_query */

/* Sends a command and waits (on the session thread) for its result record. */
static char *mi_query(const char *cmd)
{
	char *line = NULL;
	size_t cap = 0;
	char tok[32];
	sbuf c = {0};
	int t;
	g_cons.n = 0;
	sb_add(&g_cons, "");
	pthread_mutex_lock(&g_lock);
	t = ++S.token;
	sb_addf(&c, "%d%s", t, cmd);
	send_cmd_locked(c.p);
	pthread_mutex_unlock(&g_lock);
	free(c.p);
	snprintf(tok, sizeof tok, "%d^", t);
	while (getline(&line, &cap, S.from_gdb) > 0) {
		if (strncmp(line, tok, strlen(tok)) == 0) return line;
		if (line[0] == '~') {
			/* a console stream record: ~"text" with C escapes */
			char *p, ch;
			for (p = line + 2; *p && *p != '"'; p++) {
				ch = *p;
				if (ch == '\\' && p[1]) { ch = *++p; if (ch == 'n') ch = '\n'; else if (ch == 't') ch = '\t'; }
				sb_addn(&g_cons, &ch, 1);
			}
		}
		else handle_line(line);
	}
	free(line);
	return NULL;
}

/* Finds the innermost frame in the user's sources: its level, file and line. */
static int find_user_frame(char *file, size_t n, int *line)
{
	char *res = mi_query("-stack-list-frames");
	char *p, *next;
	char lv[16], ln[16];
	int level = -1;
	if (!res) return -1;
	p = strstr(res, "frame={");
	while (p) {
		next = strstr(p + 7, "frame={");
		mi_get(p + 7, next, "fullname", file, n);
		if (user_source(file)) {
			mi_get(p + 7, next, "level", lv, sizeof lv);
			mi_get(p + 7, next, "line", ln, sizeof ln);
			level = atoi(lv);
			*line = atoi(ln);
			break;
		}
		p = next;
	}
	free(res);
	return level;
}

static void put4(unsigned char *b, int v)
{
	b[0] = v & 0xFF; b[1] = (v >> 8) & 0xFF; b[2] = (v >> 16) & 0xFF; b[3] = (v >> 24) & 0xFF;
}

/* --- the engine's variable records, computed through gdb at each stop */

static void read_at(unsigned long addr, void *dst, size_t size);

/* Bytes written bit by bit, least significant bit first, as BitReader reads them (n counts bits). */
typedef struct { unsigned char *p; size_t n, cap; } bbuf;

/* n bits of src from bit 'at' on; no src: n zero bits. */
static void put_bits(bbuf *b, const void *src, size_t at, size_t n)
{
	const unsigned char *s = src;
	size_t need = (b->n + n) / 8 + 1;
	if (need > b->cap) {
		b->p = realloc(b->p, need * 2);
		memset(b->p + b->cap, 0, need * 2 - b->cap);
		b->cap = need * 2;
	}
	for (; s && n > 0; n--, at++, b->n++)
		if (s[at / 8] >> (at % 8) & 1) b->p[b->n / 8] |= 1 << (b->n % 8);
	b->n += n;
}
static void put_u(bbuf *b, unsigned long v, int bytes) { put_bits(b, &v, 0, 8 * bytes); }
static void put_s(bbuf *b, const char *s) { put_bits(b, s, 0, 8 * (strlen(s) + 1)); }

/* A C type as the engine describes it: TypeInfo flags (vt), or a struct (st, an index into
   g_st; its valtype is 0x1001 + st), pointer level, array dimensions, and its size here. */
typedef struct { int vt, st, indir, ndims; unsigned dims[8]; long size; } ctype;
typedef struct { char *name; ctype t; int bitpos, bitsize; } field;
typedef struct { char *key, *name; int uni, nf; long size; field *f; } sinfo;
static sinfo *g_st;
static int g_nst;
static char **g_globals; /* the user's globals, as 'file'::name, found before the run */
static int g_nglobals;
static unsigned long g_ro[2], g_stack[2]; /* .rodata; the [stack] mapping */

/* What gdb's console prints for a command. */
static char *console(const char *fmt, ...)
{
	sbuf c = {0}, m = {0};
	va_list ap;
	va_start(ap, fmt);
	if (vasprintf(&c.p, fmt, ap) < 0) c.p = NULL;
	va_end(ap);
	sb_add(&m, "-interpreter-exec console ");
	sb_addc(&m, nz(c.p));
	free(mi_query(m.p));
	free(m.p);
	free(c.p);
	return strdup(nz(g_cons.p));
}

static int struct_of(const char *e, const char *text, int uni);

/* The type of expression e, from ptype ("unsigned int [4]", "struct node {...} *", "char *[2]"). */
static void describe(const char *e, ctype *t)
{
	static const char *const words[] = { "void", "char", "_Bool", "short", "int", "long", "float", "double", "unsigned", "enum" };
	static const int flags[] = { 1, 2, 2, 4, 8, 0x10, 0x20, 0x40, 0x100, 0x400 };
	char *s = console("ptype %s", e), *ty = strstr(s, "type = "), *w, *sv, *tail, *close;
	int i, agg = 0;
	memset(t, 0, sizeof *t);
	t->st = -1;
	ty = ty ? ty + 7 : s;
	tail = (close = strrchr(ty, '}')) ? close : ty;
	if (strchr(tail, '(')) { t->vt = 1; t->indir = 1; free(s); return; } /* function pointers and the like */
	for (w = tail; *w; w++) {
		if (*w == '*') t->indir++;
		if (*w == '[' && t->ndims < 8) t->dims[t->ndims++] = strtoul(w + 1, NULL, 10);
	}
	w = strndup(ty, strcspn(ty, "{*[\n"));
	for (sv = strtok(w, " "); sv; sv = strtok(NULL, " ")) {
		if (!strcmp(sv, "struct") || !strcmp(sv, "union")) agg = sv[0];
		for (i = 0; i < 10; i++)
			if (!strcmp(sv, words[i])) t->vt = i == 5 && (t->vt & 0x10) ? (t->vt & ~0x10) | 0x200 : t->vt | flags[i];
	}
	free(w);
	if (agg) {
		/* the struct itself: e's elements, then what it points at */
		sbuf se = {0};
		sb_add(&se, e);
		for (i = 0; i < t->ndims + t->indir; i++) {
			sbuf o = {0};
			sb_addf(&o, i < t->ndims ? "(%s)[0]" : "*(%s)", se.p);
			free(se.p);
			se = o;
		}
		if (close) close[1] = 0;
		t->st = struct_of(se.p, ty, agg == 'u');
		free(se.p);
	}
	free(s);
}

/* The index in g_st of the struct or union that expression e has (text: its ptype), with its
   fields and their offsets from ptype/o. */
static int struct_of(const char *e, const char *text, int uni)
{
	char *s, *line, *sv, *d, *n, *x, fe[4096];
	int i, depth = 0, d0, bit = 0;
	long off = 0, sz = 0;
	field f;
	for (i = 0; i < g_nst; i++) if (!strcmp(g_st[i].key, text)) return i;
	s = console("whatis %s", e);
	s[strcspn(s, "\n")] = 0;
	g_st = realloc(g_st, sizeof(sinfo) * (g_nst + 1));
	g_st[g_nst] = (sinfo){ strdup(text), strdup(strncmp(s, "type = ", 7) ? s : s + 7), uni, 0, 0, NULL };
	free(s);
	i = g_nst++;
	s = console("ptype/o %s", e);
	/* a field per line, "offset[: bit] | size" in a comment before its declaration; a nested
	   struct opens with '{' and closes with "} name;" */
	for (line = strtok_r(s, "\n", &sv); line; line = strtok_r(NULL, "\n", &sv)) {
		d0 = depth;
		d = line;
		if (!strncmp(line, "/*", 2) && (d = strstr(line, "*/")) && d0 == 1) {
			x = strchr(line, '|');
			off = x && x < d ? strtol(line + 2, &n, 10) : 0;
			bit = x && x < d && *n == ':' ? atoi(n + 1) : 0;
			sz = strtol(x && x < d ? x + 1 : line + 2, NULL, 10);
		}
		if ((x = strstr(line, "total size (bytes):")) && d0 == 1) g_st[i].size = atol(x + 19);
		for (n = d ? d : line; *n; n++) depth += (*n == '{') - (*n == '}');
		if (!d) d = line;
		if (d0 < 1 || depth != 1 || !(x = strrchr(d, ';'))) continue;
		/* the field's name: before "[...]", " : bits", or inside "(*name)(...)" */
		memset(&f, 0, sizeof f);
		*x = 0;
		if ((n = strstr(d, " : "))) { f.bitsize = atoi(n + 3); *n = 0; x = n; }
		if ((n = strstr(d, "(*"))) x = n + 2 + strspn(n + 2, "*") + strcspn(n + 2 + strspn(n + 2, "*"), ")[");
		else if ((n = strchr(d, '['))) x = n;
		for (n = x; n > d && (isalnum((unsigned char)n[-1]) || n[-1] == '_'); n--) ;
		if (n == x) continue;
		f.name = strndup(n, x - n);
		snprintf(fe, sizeof fe, "(%s).%s", e, f.name);
		describe(fe, &f.t);
		f.t.size = sz;
		f.bitpos = off * 8 + bit;
		g_st[i].f = realloc(g_st[i].f, sizeof(field) * (g_st[i].nf + 1));
		g_st[i].f[g_st[i].nf++] = f;
	}
	free(s);
	return i;
}

static int valtype(const ctype *t) { return t->st >= 0 ? 0x1001 + t->st : t->vt; }

/* The bits TypeInfo gives one element (GetElementStorage); a long double is read as 12 bytes. */
static size_t elem_bits(const ctype *t, int bitsize)
{
	if (t->indir) return 32;
	if (t->st >= 0) return g_st[t->st].size * 8;
	if (bitsize && !t->ndims) return bitsize;
	if (t->vt & 0x20) return 32;
	if (t->vt & 0x40) return 64;
	if (t->vt & 2) return 8;
	if (t->vt & 4) return 16;
	if (t->vt & 0x200) return 64;
	return t->vt == 1 ? 0 : 32;
}

static size_t put_value(bbuf *b, const ctype *t, const unsigned char *mem, size_t at, int bitsize);

static long nelems(const ctype *t)
{
	long n = 1;
	int i;
	for (i = 0; i < t->ndims; i++) n *= t->dims[i];
	return n;
}

/* One element at bit 'at' of mem (the layout here), written as BitReader.ReadMemValue and
   AddStructFields read it: pointers as their low 4 bytes, struct fields from their bit positions.
   Returns the bits the program counts for it. */
static size_t put_elem(bbuf *b, const ctype *t, const unsigned char *mem, size_t at, int bitsize)
{
	size_t off = 0, max = 0, c;
	sinfo *s;
	int i;
	if (t->st < 0 || t->indir) {
		put_bits(b, mem, at, elem_bits(t, bitsize) + (!t->indir && (t->vt & 0x50) == 0x50 ? 32 : 0));
		return elem_bits(t, bitsize);
	}
	s = &g_st[t->st];
	for (i = 0; i < s->nf; i++) {
		field *f = &s->f[i];
		if (s->uni) {
			/* every member is read from the start; the reader then moves past the largest */
			bbuf tmp = {0};
			c = put_value(&tmp, &f->t, mem, at, f->bitsize);
			free(tmp.p);
			if (c > max) max = c;
			if (f->t.st < 0 && (c = elem_bits(&f->t, f->bitsize) * nelems(&f->t)) > max) max = c;
		}
		else {
			if (off < (size_t)f->bitpos) { put_bits(b, NULL, 0, f->bitpos - off); off = f->bitpos; }
			off += put_value(b, &f->t, mem, at + f->bitpos, f->bitsize);
		}
	}
	if (s->uni) { put_bits(b, mem, at, max); off = max; }
	b->n = (b->n + 7) / 8 * 8;
	return off;
}

/* A value as AddSymbolData reads it: an array shows its first 10 elements
   (Form1.DefaultArrayElems) and skips the rest. */
static size_t put_value(bbuf *b, const ctype *t, const unsigned char *mem, size_t at, int bitsize)
{
	long i, n = nelems(t), shown = n > 10 ? 10 : n;
	size_t c = 0;
	for (i = 0; i < shown; i++) c += put_elem(b, t, mem, at + i * (t->size / n) * 8, bitsize);
	put_bits(b, NULL, 0, (n - shown) * elem_bits(t, bitsize));
	return c + (n - shown) * elem_bits(t, bitsize);
}

/* One symbol record (Form1.ParseSymbolData) and its value, read from the debugged program. */
static void put_sym(bbuf *b, const char *name, const char *expr, const char *fn, int isfn, int frame)
{
	ctype t = { 1, -1, 0, 0, {0}, 0 };
	unsigned long addr = 0, size = 0;
	unsigned char *mem = NULL;
	int i;
	if (!isfn) {
		char *s = console("printf \"%%lu %%lu\\n\", &(%s), sizeof(%s)", expr, expr);
		int ok = sscanf(s, "%lu %lu", &addr, &size) == 2 && (mem = calloc(1, size + 1));
		free(s);
		if (!ok) return;
		describe(expr, &t);
		t.size = size;
		read_at(addr, mem, size);
	}
	put_s(b, name); put_s(b, fn); put_u(b, 1, 1); put_u(b, isfn, 1); put_u(b, frame & 0xFF, 1);
	put_u(b, valtype(&t), 4); put_u(b, t.indir, 1); put_u(b, t.ndims, 1);
	for (i = 0; i < t.ndims; i++) put_u(b, t.dims[i], 4);
	put_u(b, addr & 0xFFFFFFFF, 4); put_u(b, 0, 8); put_u(b, t.indir > 0, 1); put_u(b, t.ndims > 0, 1);
	if (mem) put_value(b, &t, mem, 0, 0);
	free(mem);
}

/* Before the run, while only the program's own symbols are loaded: the globals of the user's
   sources and the range of the read-only data (string literals). */
static void load_symbols(void)
{
	char *res = mi_query("-symbol-info-variables"), *p, *next, *q, file[4096], nm[256];
	while (g_nglobals > 0) free(g_globals[--g_nglobals]);
	for (p = res ? strstr(res, "{filename=") : NULL; p; p = next) {
		next = strstr(p + 1, "{filename=");
		mi_get(p + 1, next, "fullname", file, sizeof file);
		if (!user_source(file)) continue;
		mi_get(p + 1, next, "filename", file, sizeof file);
		for (q = strstr(p, "{line="); q && (!next || q < next); q = strstr(q + 1, "{line=")) {
			mi_get(q + 1, next, "name", nm, sizeof nm);
			g_globals = realloc(g_globals, sizeof(char *) * (g_nglobals + 1));
			if (asprintf(&g_globals[g_nglobals], "'%s'::%s", file, nm) > 0) g_nglobals++;
		}
	}
	free(res);
	res = console("info files");
	g_ro[0] = g_ro[1] = 0;
	if ((p = strstr(res, " is .rodata\n"))) {
		while (p > res && p[-1] != '\n') p--;
		sscanf(p, " %lx - %lx", &g_ro[0], &g_ro[1]);
	}
	free(res);
}

/* At a stop, in the order the program expects them: the struct layouts, the user's globals, the
   read-only data range and the stack meter go to their callbacks, and the locals of every user
   frame (main is frame 0, each callee one more) are added to the yacc record y. Addresses and
   pointers are sent as their low 32 bits. */
static void report_vars(bbuf *y)
{
	bbuf g = {0}, si = {0};
	char *res, *p, *next, lv[16], nm[256], file[4096], *fns[128];
	int lvls[128], i, j, k, n = 0;
	unsigned char m[12];
	unsigned long sp;
	struct rlimit rl;
	FILE *f;

	for (; g_nst > 0; g_nst--) {
		sinfo *s = &g_st[g_nst - 1];
		for (j = 0; j < s->nf; j++) free(s->f[j].name);
		free(s->f); free(s->key); free(s->name);
	}
	for (i = 0; i < g_nglobals; i++) put_sym(&g, strrchr(g_globals[i], ':') + 1, g_globals[i], "", 0, -1);
	res = mi_query("-stack-list-frames");
	for (p = res ? strstr(res, "frame={") : NULL; p && n < 128; p = next) {
		next = strstr(p + 7, "frame={");
		mi_get(p + 7, next, "fullname", file, sizeof file);
		if (!user_source(file)) continue;
		mi_get(p + 7, next, "level", lv, sizeof lv);
		mi_get(p + 7, next, "func", nm, sizeof nm);
		lvls[n] = atoi(lv);
		fns[n++] = strdup(nm);
	}
	free(res);
	for (i = n - 1; i >= 0; i--) {
		snprintf(file, sizeof file, "-stack-select-frame %d", lvls[i]);
		free(mi_query(file));
		put_sym(y, fns[i], NULL, fns[i], 1, n - 1 - i);
		res = mi_query("-stack-list-variables --no-values");
		for (p = res; p && (p = strstr(p, "{name=")); p++) {
			mi_get(p + 1, NULL, "name", nm, sizeof nm);
			put_sym(y, nm, nm, fns[i], 0, n - 1 - i);
		}
		free(res);
		free(fns[i]);
	}
	free(mi_query("-stack-select-frame 0"));

	res = mi_query("-data-evaluate-expression $sp");
	mi_get(res ? res : "", NULL, "value", nm, sizeof nm);
	sp = strtoul(nm, NULL, 0);
	free(res);
	snprintf(file, sizeof file, "/proc/%d/maps", (int)S.inferior);
	if ((f = fopen(file, "r"))) {
		while (fgets(file, sizeof file, f)) if (strstr(file, "[stack]")) sscanf(file, "%lx-%lx", &g_stack[0], &g_stack[1]);
		fclose(f);
	}

	for (i = 0; i < g_nst; i++) {
		put_s(&si, g_st[i].name); put_u(&si, g_st[i].uni, 1); put_u(&si, 0x1001 + i, 4);
		put_u(&si, g_st[i].size, 4); put_u(&si, g_st[i].nf, 4);
		for (j = 0; j < g_st[i].nf; j++) {
			field *fl = &g_st[i].f[j];
			put_s(&si, fl->name); put_u(&si, valtype(&fl->t), 4); put_u(&si, fl->bitpos, 4); put_u(&si, fl->bitsize, 4);
			put_u(&si, fl->t.indir > 0, 1); put_u(&si, fl->t.ndims > 0, 1); put_u(&si, fl->t.indir, 1); put_u(&si, fl->t.ndims, 1);
			for (k = 0; k < fl->t.ndims; k++) put_u(&si, fl->t.dims[k], 4);
		}
	}
	if (S.structInfo) S.structInfo(si.p, (int)(si.n / 8));
	if (S.globals) S.globals(g.p, (int)(g.n / 8));
	if (S.strLit) S.strLit((unsigned int)g_ro[0], (unsigned int)g_ro[1]);
	/* the stack meter: the stack's top, as far down as it may grow, and $sp */
	if (getrlimit(RLIMIT_STACK, &rl) || rl.rlim_cur == RLIM_INFINITY) rl.rlim_cur = 8 << 20;
	put4(m, (int)(g_stack[1] - 1));
	put4(m + 4, (int)(g_stack[1] - rl.rlim_cur));
	put4(m + 8, (int)sp);
	if (S.stackmeter) S.stackmeter(m, 12);
	free(si.p);
	free(g.p);
}

/* The live heap blocks as libheap.so lists them in the program (ijp_heap: the record itself). */
static void report_heap(void)
{
	char *res = mi_query("-data-evaluate-expression &ijp_heap");
	char *x = res ? strstr(res, "0x") : NULL;
	unsigned long at = x ? strtoul(x, NULL, 16) : 0;
	unsigned int n = 0, *b;
	if (at) read_at(at, &n, 4);
	b = malloc(4 + 12 * n);
	read_at(at, b, 4 + 12 * n);
	if (S.dynMem) S.dynMem((unsigned char *)b, (int)(4 + 12 * n));
	free(b);
	free(res);
}

static void report_stop(const char *file, int line)
{
	bbuf y = {0};
	put_u(&y, line, 4);
	put_s(&y, ui_path(file));
	report_vars(&y);
	if (S.yacc) S.yacc(y.p, (int)(y.n / 8));
	free(y.p);
	report_heap();
}

static void report_crash(const char *file, int line, const char *msg)
{
	size_t fl, ml = strlen(msg);
	unsigned char *b;
	file = ui_path(file);
	fl = strlen(file);
	b = malloc(1 + fl + 1 + 4 + ml + 1);
	b[0] = 0;
	memcpy(b + 1, file, fl + 1);
	put4(b + 1 + fl + 1, line);
	memcpy(b + 1 + fl + 1 + 4, msg, ml + 1);
	if (S.crash) S.crash(b, (int)(1 + fl + 1 + 4 + ml + 1));
	free(b);
}

static int fatal_signal(const char *name)
{
	return !strcmp(name, "SIGSEGV") || !strcmp(name, "SIGFPE") || !strcmp(name, "SIGBUS")
	    || !strcmp(name, "SIGILL") || !strcmp(name, "SIGABRT") || !strcmp(name, "SIGSYS");
}

/* Break stopped in a library call: the level and line of the innermost user frame; the step to
   do when the program is back in that frame in the middle of that line. */
static int g_lib_level, g_lib_line;
static const char *g_then;

static void handle_stop(const char *rec)
{
	char reason[64], sig[64], meaning[128], file[4096], ln[16];
	const char *fr;
	int line = 0, level;
	int stopping;

	pthread_mutex_lock(&g_lock);
	S.running = 0;
	stopping = S.stop_requested;
	S.user_break = 0;
	pthread_mutex_unlock(&g_lock);

	mi_get(rec, NULL, "reason", reason, sizeof reason);
	if (stopping || !strncmp(reason, "exited", 6)) return;
	mi_get(rec, NULL, "signal-name", sig, sizeof sig);
	mi_get(rec, NULL, "signal-meaning", meaning, sizeof meaning);
	fr = strstr(rec, "frame={");
	file[0] = 0;
	if (fr) {
		mi_get(fr + 7, NULL, "fullname", file, sizeof file);
		mi_get(fr + 7, NULL, "line", ln, sizeof ln);
		line = atoi(ln);
	}

	if (!strcmp(reason, "signal-received") && fatal_signal(sig)) {
		sbuf m = {0};
		if (!user_source(file)) {
			if (find_user_frame(file, sizeof file, &line) < 0) { file[0] = 0; line = 0; }
		}
		sb_addf(&m, "Program received signal %s, %s.", sig, meaning);
		report_crash(file, line, m.p);
		free(m.p);
		return;
	}
	if (!user_source(file)) {
		/* Stopped outside the user's sources. Break inside a library call (input, sleep) stops
		   in the innermost user frame; after a step into a library function with line
		   information the program runs on until that frame gets control back, or to the end
		   when there is none (past the end of main). */
		level = find_user_frame(file, sizeof file, &line);
		if (level > 0 && !strcmp(reason, "signal-received")) {
			g_lib_level = level;
			g_lib_line = line;
			report_stop(file, line);
		}
		else if (level > 0) {
			char c[64];
			snprintf(c, sizeof c, "-stack-select-frame %d", level - 1);
			send_cmd(c);
			send_cmd("-exec-finish");
		}
		else send_cmd("-exec-continue");
		return;
	}
	/* Back in the user's frame after a Break in a library call: a step still in the line of the
	   call steps on from there. */
	if (g_then) {
		const char *t = g_then;
		g_then = NULL;
		if (!strcmp(reason, "function-finished") && line == g_lib_line) { send_cmd(t); return; }
	}
	report_stop(file, line);
}

static void kill_inferior_locked(void)
{
	if (S.inferior > 0) {
		kill(S.inferior, SIGKILL);
		/* A program stopped under gdb dies only when gdb notices: tell it too. */
		if (!S.running) send_cmd_locked("-interpreter-exec console \"kill\"");
	}
}

static int g_ended;

static void handle_line(char *line)
{
	char v[64];
	size_t l = strlen(line);
	while (l && (line[l - 1] == '\n' || line[l - 1] == '\r')) line[--l] = 0;
	if (!strncmp(line, "*running", 8)) {
		pthread_mutex_lock(&g_lock);
		S.running = 1;
		pthread_mutex_unlock(&g_lock);
	}
	else if (!strncmp(line, "*stopped", 8)) {
		handle_stop(line);
	}
	else if (!strncmp(line, "=thread-group-started", 21)) {
		mi_get(line, NULL, "pid", v, sizeof v);
		pthread_mutex_lock(&g_lock);
		S.inferior = atoi(v);
		g_last_inferior = S.inferior;
		if (S.stop_requested) kill_inferior_locked();
		pthread_mutex_unlock(&g_lock);
	}
	else if (!strncmp(line, "=thread-group-exited", 20)) {
		g_ended = 1;
	}
}

/* The program's terminal: everything it writes goes to the out callback. */
static void *pty_reader(void *arg)
{
	char buf[4096];
	struct pollfd pf;
	(void)arg;
	pf.fd = S.pty;
	pf.events = POLLIN;
	for (;;) {
		int r = poll(&pf, 1, 50);
		if (r == 0) { if (S.pty_done) break; continue; }
		if (r < 0) { if (errno == EINTR) continue; break; }
		{
			ssize_t n = read(S.pty, buf, sizeof buf);
			ssize_t i, o = 0;
			if (n <= 0) { if (n < 0 && errno == EINTR) continue; break; }
			for (i = 0; i < n; i++) if (buf[i] != '\r') buf[o++] = buf[i];
			if (o > 0 && S.out) S.out((unsigned char *)buf, (int)o);
		}
	}
	return NULL;
}

/* Connects as a client to one of the program's named pipes (pipe.cs): under Mono a named pipe
   is a Unix socket named CoreFxPipe_<name> in the temporary directory. */
static int connect_pipe(const char *name, int ms)
{
	struct sockaddr_un a;
	const char *td = getenv("TMPDIR");
	int fd, waited = 0;
	size_t tl;
	memset(&a, 0, sizeof a);
	a.sun_family = AF_UNIX;
	if (!td || !*td) td = "/tmp";
	tl = strlen(td);
	snprintf(a.sun_path, sizeof a.sun_path, "%s%sCoreFxPipe_%s", td, (tl && td[tl - 1] == '/') ? "" : "/", name);
	for (;;) {
		fd = socket(AF_UNIX, SOCK_STREAM | SOCK_CLOEXEC, 0);
		if (fd >= 0 && connect(fd, (struct sockaddr *)&a, sizeof a) == 0) return fd;
		if (fd >= 0) close(fd);
		if (waited >= ms) return -1;
		usleep(20000);
		waited += 20;
	}
}

/* Detach Console: the program's own terminal window, an xterm on the program's pseudo-terminal
   (xterm -S). It first writes its window id there, which is read here with echo off. */
static pid_t g_xterm;
static int g_console = -1;

static int console_window(void)
{
	struct termios tio, quiet;
	posix_spawn_file_actions_t fa;
	struct pollfd pf;
	char sw[300], id[64];
	int r = 0;
	char *argv[] = { "xterm", "-T", S.exe, sw, NULL };
	snprintf(sw, sizeof sw, "-S%s/3", ptsname(S.pty));
	g_console = open(ptsname(S.pty), O_RDWR | O_NOCTTY | O_CLOEXEC);
	tcgetattr(g_console, &tio);
	quiet = tio;
	quiet.c_lflag &= ~ECHO;
	tcsetattr(g_console, TCSANOW, &quiet);
	posix_spawn_file_actions_init(&fa);
	posix_spawn_file_actions_adddup2(&fa, S.pty, 3);
	if (posix_spawnp(&g_xterm, "xterm", &fa, NULL, argv, environ) != 0) g_xterm = 0;
	posix_spawn_file_actions_destroy(&fa);
	pf.fd = g_console;
	pf.events = POLLIN;
	while (g_xterm > 0 && (r = poll(&pf, 1, 5000)) < 0 && errno == EINTR) {}
	if (g_xterm > 0 && r > 0 && read(g_console, id, sizeof id) < 0) { /* no window id */ }
	tcsetattr(g_console, TCSANOW, &tio);
	if (!g_xterm) close(g_console);
	return g_xterm > 0;
}

static void end_session(void)
{
	int i, st;
	S.pty_done = 1;
	if (g_xterm > 0) { kill(g_xterm, SIGTERM); waitpid(g_xterm, &st, 0); close(g_console); g_xterm = 0; }
	else pthread_join(S.pty_thr, NULL);
	if (S.io_fd >= 0) close(S.io_fd);
	if (S.prompt_fd >= 0) close(S.prompt_fd);
	S.io_fd = S.prompt_fd = -1;
	pthread_mutex_lock(&g_lock);
	send_cmd_locked("-gdb-exit");
	close(S.to_gdb);
	S.to_gdb = -1;
	S.gdb_ready = 0;
	S.active = 0;
	S.running = 0;
	S.inferior = 0;
	pthread_mutex_unlock(&g_lock);
	fclose(S.from_gdb);
	for (i = 0; i < 100 && waitpid(S.gdb_pid, &st, WNOHANG) == 0; i++) usleep(10000);
	if (i == 100) { kill(S.gdb_pid, SIGKILL); waitpid(S.gdb_pid, &st, 0); }
	close(S.pty);
	if (S.finish) {
		unsigned char dummy = 0;
		S.finish(&dummy, 0);
	}
}

static void *session(void *arg)
{
	int in[2], outp[2], i;
	posix_spawn_file_actions_t fa;
	char *argv[] = { "gdb", "--interpreter=mi2", "-q", "-nx", "-iex", "set debuginfod enabled off", S.exe, NULL };
	char *line = NULL;
	size_t cap = 0;
	struct termios tio;
	sbuf c = {0};
	(void)arg;

	g_ended = 0;
	g_lib_level = 0;
	g_then = NULL;
	S.pty = posix_openpt(O_RDWR | O_NOCTTY | O_CLOEXEC);
	grantpt(S.pty);
	unlockpt(S.pty);
	/* Plain "\n" line ends and no echo of the program's input, unless in its own window. */
	if (!(g_detach && console_window()) && tcgetattr(S.pty, &tio) == 0) {
		tio.c_oflag &= ~(OPOST | ONLCR);
		tio.c_lflag &= ~(ECHO | ECHONL);
		tcsetattr(S.pty, TCSANOW, &tio);
	}
	if (pipe2(in, O_CLOEXEC) || pipe2(outp, O_CLOEXEC)) return NULL;
	posix_spawn_file_actions_init(&fa);
	posix_spawn_file_actions_adddup2(&fa, in[0], 0);
	posix_spawn_file_actions_adddup2(&fa, outp[1], 1);
	posix_spawn_file_actions_adddup2(&fa, outp[1], 2);
	if (posix_spawnp(&S.gdb_pid, "gdb", &fa, NULL, argv, environ) != 0) {
		posix_spawn_file_actions_destroy(&fa);
		close(in[0]); close(in[1]); close(outp[0]); close(outp[1]);
		S.to_gdb = -1;
		S.active = 0;
		if (S.finish) { unsigned char d = 0; S.finish(&d, 0); }
		return NULL;
	}
	posix_spawn_file_actions_destroy(&fa);
	close(in[0]);
	close(outp[1]);
	S.to_gdb = in[1];
	S.from_gdb = fdopen(outp[0], "r");
	if (!g_xterm) pthread_create(&S.pty_thr, NULL, pty_reader, NULL);

	/* The program's IO and prompt pipes (pipe.cs) are opened by the window after debug()
	   returns; the engine holds them for the run and closes them at its end. */
	S.io_fd = connect_pipe("TENACIOUS_C_IO_PIPE", 3000);
	S.prompt_fd = connect_pipe("TENACIOUS_C_PROMPT_PIPE", S.io_fd >= 0 ? 2000 : 0);
	load_symbols();

	pthread_mutex_lock(&g_lock);
	send_cmd_locked("-gdb-set confirm off");
	send_cmd_locked("-gdb-set mi-async on");
	send_cmd_locked("-gdb-set pagination off");
	/* Blocks up to 32 MB come from the brk heap, below 4 GB, like the small ones (heap.c). */
	send_cmd_locked("-gdb-set environment MALLOC_MMAP_THRESHOLD_=33554432");
	sb_add(&c, "-inferior-tty-set ");
	sb_add(&c, ptsname(S.pty));
	send_cmd_locked(c.p);
	free(c.p);
	c.p = NULL; c.n = c.cap = 0;
	if (S.args && *S.args) {
		sb_add(&c, "-exec-arguments ");
		sb_add(&c, S.args);
		send_cmd_locked(c.p);
		free(c.p);
	}
	for (i = 0; i < g_nbps; i++) bp_cmd_locked(0, g_bps[i].file, g_bps[i].line);
	/* ExecutionType FIRST: stop on the first line of main. */
	if (S.exec_type == 1) send_cmd_locked("-break-insert -t main");
	S.gdb_ready = 1;
	if (S.stop_requested) g_ended = 1;
	else send_cmd_locked("-exec-run");
	pthread_mutex_unlock(&g_lock);

	while (!g_ended && getline(&line, &cap, S.from_gdb) > 0) {
		if (!strncmp(line, "^exit", 5)) break;
		handle_line(line);
	}
	free(line);
	end_session();
	return NULL;
}

void debug(const char *exe, const char *args, unsigned char execType, const unsigned char *breakpoints,
           callback yacc, callback globals, callback out, callback structInfo, callback dynMem,
           callback finish, string_literal_callback strLit, callback crash, callback stackmeter)
{
	int i, n = 0;
	const unsigned char *p = breakpoints;

	if (S.have_thr) { pthread_join(S.thr, NULL); S.have_thr = 0; }
	pthread_mutex_lock(&g_lock);
	for (i = 0; i < g_nbps; i++) free(g_bps[i].file);
	g_nbps = 0;
	/* The pack: int32 count, then per breakpoint int32 line and a NUL-terminated '/' path. */
	if (p) {
		n = p[0] | p[1] << 8 | p[2] << 16 | p[3] << 24;
		p += 4;
		g_bps = realloc(g_bps, sizeof(bpoint) * (n > 0 ? n : 1));
		for (i = 0; i < n; i++) {
			g_bps[i].line = p[0] | p[1] << 8 | p[2] << 16 | p[3] << 24;
			p += 4;
			g_bps[i].file = strdup((const char *)p);
			p += strlen((const char *)p) + 1;
		}
		g_nbps = n;
	}
	free(S.exe);
	free(S.args);
	S.exe = strdup(nz(exe));
	S.args = strdup(nz(args));
	S.exec_type = execType;
	S.yacc = yacc; S.globals = globals; S.out = out; S.structInfo = structInfo; S.dynMem = dynMem;
	S.finish = finish; S.strLit = strLit; S.crash = crash; S.stackmeter = stackmeter;
	S.active = 1;
	S.gdb_ready = 0;
	S.running = 0;
	S.stop_requested = 0;
	S.user_break = 0;
	S.inferior = 0;
	S.pty_done = 0;
	S.io_fd = S.prompt_fd = -1;
	S.to_gdb = -1;
	pthread_mutex_unlock(&g_lock);
	if (pthread_create(&S.thr, NULL, session, NULL) == 0) S.have_thr = 1;
	else S.active = 0;
}

/* Execution commands act while the program is stopped; break_debug while it runs. */
static void exec_cmd(const char *cmd, int when_running)
{
	pthread_mutex_lock(&g_lock);
	if (S.active && S.gdb_ready && S.inferior > 0 && !S.stop_requested && S.running == when_running) {
		if (when_running) S.user_break = 1;
		else if (g_lib_level > 0 && strcmp(cmd, "-exec-continue")) {
			/* Stopped by Break in a library call: step out of it into the user's frame first
			   (Step out finishes that frame itself). */
			char c[64];
			int outta = !strcmp(cmd, "-exec-finish");
			snprintf(c, sizeof c, "-stack-select-frame %d", g_lib_level - !outta);
			send_cmd_locked(c);
			g_then = outta ? NULL : cmd;
			cmd = "-exec-finish";
		}
		if (!when_running) g_lib_level = 0;
		send_cmd_locked(cmd);
	}
	pthread_mutex_unlock(&g_lock);
}

void step(void) { exec_cmd("-exec-next", 0); }
void into(void) { exec_cmd("-exec-step", 0); }
void outta(void) { exec_cmd("-exec-finish", 0); }
void continue_debug(void) { exec_cmd("-exec-continue", 0); }
void break_debug(void) { exec_cmd("-exec-interrupt", 1); }

void stop_debug(void)
{
	pthread_mutex_lock(&g_lock);
	if (S.active && !S.stop_requested) {
		S.stop_requested = 1;
		kill_inferior_locked();
	}
	pthread_mutex_unlock(&g_lock);
}

/* ------------------------------------------------------------------ memory, stack */

static void read_at(unsigned long addr, void *dst, size_t size)
{
	struct iovec l = { dst, size }, r = { (void *)(uintptr_t)addr, size };
	pid_t pid = S.inferior ? S.inferior : g_last_inferior;
	if (pid > 0 && process_vm_readv(pid, &l, 1, &r, 1, 0) == (ssize_t)size) return;
	memset(dst, 0, size);
}

/* The program has the low 32 bits of addresses: one in the stack gets the stack's high bits back. */
void read_memory(unsigned int addr, unsigned char *dst, unsigned int size)
{
	unsigned long a = g_stack[0] + (unsigned int)(addr - (unsigned int)g_stack[0]);
	if (!dst || size == 0) return;
	read_at(a < g_stack[1] ? a : addr, dst, size);
}

static int __attribute__((noinline)) stack_probe(volatile char *outer)
{
	volatile char inner = 0;
	return (uintptr_t)&inner < (uintptr_t)outer ? 0 : 1;
}

/* 0: the stack grows down (StackDir.DOWN), 1: up. */
int get_stack_dir(void)
{
	volatile char outer = 0;
	int (*volatile probe)(volatile char *) = stack_probe;
	return probe(&outer);
}

/* ------------------------------------------------------------------ editor indentation */

typedef intptr_t (*sendmessage_fn)(intptr_t hwnd, unsigned int msg, intptr_t w, intptr_t l);

static sendmessage_fn user32_sendmessage(void)
{
	static sendmessage_fn fn;
	Dl_info info;
	if (fn) return fn;
	if (dladdr((void *)user32_sendmessage, &info) && info.dli_fname) {
		char *t = strdup(info.dli_fname);
		sbuf path = {0};
		void *h;
		sb_addf(&path, "%s/libuser32.so", dirname(t));
		h = dlopen(path.p, RTLD_LAZY);
		if (!h) h = dlopen("libuser32.so", RTLD_LAZY);
		if (h) fn = (sendmessage_fn)dlsym(h, "SendMessage");
		free(path.p);
		free(t);
	}
	return fn;
}

#define SCI_INSERTTEXT 2003
#define SCI_GETCHARAT 2007
#define SCI_GETCURRENTPOS 2008
#define SCI_GOTOPOS 2025
#define SCI_GETTABWIDTH 2121
#define SCI_GETINDENT 2123
#define SCI_GETUSETABS 2125
#define SCI_GETLINEENDPOSITION 2136
#define SCI_LINEFROMPOSITION 2166
#define SCI_POSITIONFROMLINE 2167

/* On a new line ('\n' ends every line end): the indentation of the line above, one level more
   after '{', inserted at the caret. */
void AutomaticIndentation(unsigned char ch, void *hwnd)
{
	sendmessage_fn sm = user32_sendmessage();
	intptr_t h = (intptr_t)hwnd;
	intptr_t caret, start, end, pos;
	int line, last = 0;
	sbuf ind = {0};
	if (!sm || ch != '\n') return;
	caret = sm(h, SCI_GETCURRENTPOS, 0, 0);
	line = (int)sm(h, SCI_LINEFROMPOSITION, caret, 0);
	if (line <= 0) return;
	start = sm(h, SCI_POSITIONFROMLINE, line - 1, 0);
	end = sm(h, SCI_GETLINEENDPOSITION, line - 1, 0);
	for (pos = start; pos < end; pos++) {
		char c = (char)sm(h, SCI_GETCHARAT, pos, 0);
		if (c != ' ' && c != '\t') break;
		sb_addn(&ind, &c, 1);
	}
	for (pos = end - 1; pos >= start; pos--) {
		last = (int)sm(h, SCI_GETCHARAT, pos, 0);
		if (last != ' ' && last != '\t') break;
	}
	if (last == '{') {
		if (sm(h, SCI_GETUSETABS, 0, 0)) sb_add(&ind, "\t");
		else {
			int w = (int)sm(h, SCI_GETINDENT, 0, 0);
			if (w <= 0) w = (int)sm(h, SCI_GETTABWIDTH, 0, 0);
			while (w-- > 0) sb_add(&ind, " ");
		}
	}
	if (ind.n > 0) {
		sm(h, SCI_INSERTTEXT, caret, (intptr_t)ind.p);
		sm(h, SCI_GOTOPOS, caret + (intptr_t)ind.n, 0);
	}
	free(ind.p);
}
