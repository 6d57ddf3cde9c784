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
		// The total step count is the sum of column counts over all tasks; an empty array gives
		// zero steps.
		int todo = 0;
		foreach (DiagramControl t in tasks)
		{
			todo += t.GetColumnCount();
		}

		SetTotalSteps( todo );
		SetTitle( CacheDecoder.LookupString(1405974997) );

		// Started only after the tasks and totals are set, because Execute reads them.
		RunInBackground();
		return true;
	}

	/**
	 * @{inheritdoc}
	 */
	public override void Execute()
	{
		writer.__n816c2f707bdec17184931b90();

		foreach (DiagramControl r in tasks)
		{
			writer.__n57a97503f54100c4b2073c38( r.GetLabel() );
			writer.abjh( this, r );

			// Checked after each task, so a cancel lets the current task finish; the closing calls
			// below always run.
			if (SupportsCancel()) // Uživatel zmáčkl Cancel.
			{
				break;
			}
		}

		writer.__n1f744d030c86d975c803a199();
		writer.__n00c49ce709f5ee715be7a776( true );
	}
	#endregion
}
