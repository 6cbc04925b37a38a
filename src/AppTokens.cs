/*
 * Enumerations for browser choice, where output is sent, and log severity levels.
 */
namespace TelnoNia {
	public enum Browser {
		INTERNAL,
		CHROME,
		FIREFOX,
		IE
	};

	public enum OutputDestination {
		BufferAndWriteToConsole,
		WriteToConsole,
		WriteToLogFile,
		ApplicationLog
	};

	public enum LogLevel {
		critical,
		error,
		trace,
		none
	}
}
