/// <summary>
/// Fields every request sends: the name of the command the server is asked to run.
/// </summary>
public class req_base
{
	public string command;

	public req_base(string command)
	{
		this.command = command;
	}
}
