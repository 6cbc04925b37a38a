/*
 * Stand-in for cdecl.dll (the C declaration explainer the program calls through
 * CdeclUtil.Cdecl.runCDecl).  It replaces the Windows library with one export:
 *
 *   char *icdecl(char *args)   e.g. args = "explain int (*fp)(char *)"
 *
 * The command is handed to Debian's cdecl program (/usr/bin/cdecl) on its standard
 * input; what cdecl writes (its answer, or its error message such as "syntax error")
 * comes back as a NUL-terminated string without the trailing newline.  The string is
 * malloc'd per call and never freed by the caller, as with the original.  NULL is
 * returned when cdecl cannot be run.
 *
 * Build: gcc -shared -fPIC -o libcdecl.so stubs/cdecl.c -lpthread
 */
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <signal.h>
#include <sys/types.h>
#include <sys/wait.h>

#define CDECL_PROGRAM "/usr/bin/cdecl"

char *icdecl(char *args)
{
	int in[2], out[2];
	pid_t pid;
	char *buf;
	size_t len = 0, cap = 256;
	ssize_t n;
	int status;

	if (args == NULL)
		return NULL;
	if (pipe(in) != 0)
		return NULL;
	if (pipe(out) != 0) {
		close(in[0]); close(in[1]);
		return NULL;
	}
	pid = fork();
	if (pid < 0) {
		close(in[0]); close(in[1]); close(out[0]); close(out[1]);
		return NULL;
	}
	if (pid == 0) {
		dup2(in[0], 0);
		dup2(out[1], 1);
		dup2(out[1], 2);
		close(in[0]); close(in[1]); close(out[0]); close(out[1]);
		execl(CDECL_PROGRAM, "cdecl", (char *)NULL);
		_exit(127);
	}
	close(in[0]);
	close(out[1]);
	{
		/* a write to a cdecl that already quit must not kill the program */
		struct sigaction ign, old;
		memset(&ign, 0, sizeof ign);
		ign.sa_handler = SIG_IGN;
		sigaction(SIGPIPE, &ign, &old);
		size_t alen = strlen(args);
		if (write(in[1], args, alen) == (ssize_t)alen)
			(void)!write(in[1], "\n", 1);
		close(in[1]);
		sigaction(SIGPIPE, &old, NULL);
	}
	buf = malloc(cap);
	if (buf != NULL) {
		while ((n = read(out[0], buf + len, cap - len - 1)) > 0) {
			len += (size_t)n;
			if (cap - len - 1 == 0) {
				char *nb = realloc(buf, cap * 2);
				if (nb == NULL)
					break;
				buf = nb;
				cap *= 2;
			}
		}
		buf[len] = '\0';
		while (len > 0 && (buf[len - 1] == '\n' || buf[len - 1] == '\r'))
			buf[--len] = '\0';
	}
	close(out[0]);
	waitpid(pid, &status, 0);
	if (buf != NULL && (!WIFEXITED(status) || WEXITSTATUS(status) == 127)) {
		free(buf);
		return NULL;
	}
	return buf;
}
