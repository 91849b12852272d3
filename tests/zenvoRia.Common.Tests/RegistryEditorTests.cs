/*
 * Tests the two pairing-wizard flags of RegistryEditorGarnoTro against a private store folder. The
 * static StoreDirectory is switched to that folder for the test and restored afterwards, since it
 * is shared by all instances.
 */
using System;
using System.IO;
using DentalConfig;
using Xunit;

namespace zenvoRia.Common.Tests
{
    /// <summary>
    /// The pairing-wizard flags, in a store folder of the test's own.
    /// </summary>
    public class RegistryEditorTests : IDisposable
    {
        private readonly string _store = Directory.CreateTempSubdirectory("zenvoRiaTests").FullName;
        /// <summary>
        /// Saved on construction and restored in Dispose, so other tests keep the store they had.
        /// </summary>
        private readonly string _previousStore = RegistryEditorBase.StoreDirectory;

        public RegistryEditorTests()
        {
            RegistryEditorBase.StoreDirectory = _store;
        }

        public void Dispose()
        {
            RegistryEditorBase.StoreDirectory = _previousStore;
            Directory.Delete(_store, true);
        }

        [Fact]
        public void FlagsSetOnceAreReadBackByANewInstance()
        {
            // In an empty store both flags read as null, not false.
            Assert.Null(new RegistryEditorGarnoTro().EnforceNotShowWizard);
            Assert.Null(new RegistryEditorGarnoTro().PairingViaWizardFinishedOnce);

            // Setting the flags on an instance that is then thrown away still stores them, as a
            // fresh instance reads them back.
            new RegistryEditorGarnoTro { EnforceNotShowWizard = true, PairingViaWizardFinishedOnce = false };

            var editor = new RegistryEditorGarnoTro();
            Assert.True(editor.EnforceNotShowWizard);
            Assert.False(editor.PairingViaWizardFinishedOnce);

            // Setting a flag to null clears only that flag; the other keeps its false.
            editor.EnforceNotShowWizard = null;
            Assert.Null(new RegistryEditorGarnoTro().EnforceNotShowWizard);
            Assert.False(new RegistryEditorGarnoTro().PairingViaWizardFinishedOnce);
        }
    }
}
