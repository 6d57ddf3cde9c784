using System;

public static class HelpOpener
{
	/**
	 * Vrátí cestu k souboru s nápovědou.
	 *
	 * @return Cesta k souboru s nápovědou nebo null.
	 */
	private static string GetLocalHelpPath( Zalsatra.Core.Io.GPathName pathToHelp )
	{
		string result;
		try
		{
			if (!System.IO.File.Exists( pathToHelp.aoka() ))
			{
				AppHost.ShowErrorMessage( LogLevel3.Error, LocalizedStrings.ResourceString124(), pathToHelp.aoka(), null, default );
				// Nelze otevřít cestu k nápovědě.
				return null;
			}

			// The help file is copied to a temporary directory under a name built from the three
			// values of GlobalState.
			PathName path = PathUtil.GetTempSubdirectory( null );
			PathSegment name = new PathSegment( string.Format( CacheDecoder.LookupString( 1405714977 ), GlobalState.Instance.Major, GlobalState.Instance.Minor, GlobalState.Instance.Revision ),
				new FileExtension( CacheDecoder.LookupString( 1405714952 ) ) );
			Zalsatra.Core.Io.GPathName help = path.Combine( name );

			// Equal file length is the only test for an existing copy, so a changed file of the
			// same size is not copied again.
			bool needCopy = true;
			if (System.IO.File.Exists( help.aoka() ) && new System.IO.FileInfo( help.aoka() ).Length == new System.IO.FileInfo(
					pathToHelp.aoka() ).Length)
			{
				needCopy = false;
			}

			if (needCopy)
			{
				try
				{
					// Deletes the stale copy before copying, because Copy without overwrite fails
					// when the target exists.
					System.IO.File.Delete( help.aoka() );
					System.IO.File.Copy( pathToHelp.aoka(), help.aoka() );
				}
				catch (Exception e)
				{
					Logger.Log( string.Format( CacheDecoder.LookupString( 1405714947 ), pathToHelp, help ), e,
						Logger.LogOptions.None ); // Nelze duplikovat soubor %s do %s.
				}
			}

			// When copying failed, falls back to opening the original file.
			result = System.IO.File.Exists( help.aoka() ) ? help.aoka() : pathToHelp.aoka();
			return result;
		}
		catch (Exception e)
		{
			AppHost.ShowErrorMessage( LogLevel3.Error, LocalizedStrings.ResourceString125(), pathToHelp.aoka(), e, default );
		}

		return null;
	}

	/**
	 * Zobrazení nápovědy. Funkce načte soubor s nápovědou a momentálním kontextem
	 * zobrazí tuto nápovědu. Pokud nápovědu nemůže načíst, neprovede se nic.
	 *
	 * @param dlg Ukazatel na dialog.
	 */
	public static void ShowHelp( INamed dlg )
	{
		string topicID = dlg != null ? dlg.GetName() : null;

		string path = GetLocalHelpPath( AppHost.GetCommands().GetBaseFolder().Combine( new PathSegment( CacheDecoder.LookupString( 1405715018 ) ) ) );
		if (string.IsNullOrWhiteSpace( path ))
		{
			return;
		}

		if (string.IsNullOrWhiteSpace( topicID ))
		{
			System.Windows.Forms.Help.ShowHelp( null, path, System.Windows.Forms.HelpNavigator.TableOfContents );
		}
		else
		{
			// A topic without the expected marker gets a suffix appended before it is opened.
			if (!topicID.Contains( CacheDecoder.LookupString(1405715034) ))
			{
				topicID += CacheDecoder.LookupString(1405714861);
			}

			System.Windows.Forms.Help.ShowHelp( null, path, System.Windows.Forms.HelpNavigator.Topic, topicID );
		}
	}
}
