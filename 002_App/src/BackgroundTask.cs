using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public abstract class BackgroundTask
{
	private int currentStep;

	private int totalSteps;

	private System.ComponentModel.BackgroundWorker worker;

	private string title;

	private string subtitle;

	protected BackgroundTask()
	{
	}

	public abstract void Execute();

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string text)
	{
		title = text;
	}

	public string GetSubtitle()
	{
		return subtitle;
	}

	public void SetSubtitle(string text)
	{
		subtitle = text;
	}

	public void SetTotalSteps(int count)
	{
		totalSteps = count;
	}

	/// <summary>
	/// This always returns false, even though the worker is created with cancellation enabled.
	/// </summary>
	public bool SupportsCancel()
	{
		return false;
	}

	/// <summary>
	/// Each call creates a new worker. ReportStep uses the latest one, so it must only be called
	/// after this method has run.
	/// </summary>
	public bool RunInBackground()
	{
		worker = new System.ComponentModel.BackgroundWorker();
		ConfigureWorker(worker);
		worker.WorkerReportsProgress = true;
		worker.WorkerSupportsCancellation = true;
		worker.DoWork += new System.ComponentModel.DoWorkEventHandler(OnDoWork);
		worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(OnProgressChanged);
		worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnWorkCompleted);
		worker.RunWorkerAsync();
		return true;
	}

	public void OnDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
	{
		Execute();
	}

	/// <summary>
	/// The progress value sent is the raw step count and is not scaled by totalSteps.
	/// </summary>
	public void ReportStep()
	{
		currentStep++;
		worker.ReportProgress(currentStep);
	}

	public void OnProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
	{
	}

	public void OnWorkCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
	{
		OnFinished();
	}

	public void ConfigureWorker(System.ComponentModel.BackgroundWorker backgroundWorker)
	{
	}

	public void OnFinished()
	{
	}
}
