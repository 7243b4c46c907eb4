/*
 * Internal migration step exposing its introduction version string and a migrate call.
 */
namespace brasatia.utils.migration
{
	internal interface MigrationStep
	{
		string getIntroductionVersion();
		void migrate();
	}
}
