using System;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.PartManagement.Logic.Preferences
{
    /// <summary>
    /// Applies a caller's import preferences to a configuration's part manager.
    /// </summary>
    public class ImportPreferenceAdapter
    {
        private readonly IConfiguration _configuration;

        public ImportPreferenceAdapter(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Sets each preference the source gives; a null source changes nothing.
        /// </summary>
        public void ApplyPreferencesFrom(IPreferenceSource preferenceSource)
        {
            if (preferenceSource == null)
            {
                return;
            }

            foreach (PreferenceType preferenceType in Enum.GetValues(typeof(PreferenceType)))
            {
                var value = preferenceSource.GetPreference(preferenceType);
                if (value != null)
                {
                    _configuration.SetPreference(preferenceType, value);
                }
            }
        }
    }
}
