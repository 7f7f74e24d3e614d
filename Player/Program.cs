// The start of Roll: does the host's part that Unity would do. Filled in by the issue on the start.
public static class Program {
	public static int Main(string[] args) {
		return 0;
	}
}
