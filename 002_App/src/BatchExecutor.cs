/// <summary>
/// Writes a set of diagram controls into one document as a background task: Prepare stores them,
/// makes the sum of their column counts the total step count and starts the run, and Execute writes
/// one section per control.
/// </summary>
public sealed class BatchExecutor : BackgroundTask
{

	#region Datove polozky

	public IDocumentSink writer;

	private DiagramControl[] tasks; // úkoly

	#endregion

	#region Konstrukce

	public BatchExecutor()
	{
	}

	public bool Prepare( DiagramControl[] l )
	{
		tasks = l;
		int todo = 0;
		foreach (DiagramControl t in tasks)
		{
			todo += t.GetColumnCount();
		}

		SetTotalSteps( todo );
		SetTitle( CacheDecoder.LookupString(1405974997) );

		RunInBackground();
		return true;
	}

	/**
	 * @{inheritdoc}
	 */
	public override void Execute()
	{
		writer.BeginDocument();

		foreach (DiagramControl r in tasks)
		{
			writer.AddSection( r.GetLabel() );
			writer.WriteItem( this, r );

			if (SupportsCancel()) // Uživatel zmáčkl Cancel.
			{
				break;
			}
		}

		writer.EndDocument();
		writer.Finish( true );
	}
	#endregion
}
