/*
 * Checks two publishing rules. The first is the default .vp0 file name built from a database and a
 * publish type. The second is the mapping between application and package database types in both
 * directions.
 */
using System;
using Renlenor.GTVB.GTSQLSMO;
using V6DataManager;
using Xunit;

namespace Renlenor.Packaging.Tests
{
    public class PublishRulesTests
    {
        [Fact]
        public void DefaultFileNameCarriesRevisionTypeAbbreviationAndTime()
        {
            RenlenorDataBase database = new RenlenorDataBase(GTSMO.DBName_Create("Sales", Guid.NewGuid(), Guid.NewGuid()), DataBaseType.Master);
            database.RevisionNumber = 3;

            string install = PublishInfo.GenerateDefaultVP0Filename(database, PublishType.GTI_Install);
            string checkIn = PublishInfo.GenerateDefaultVP0Filename(database, PublishType.CheckIn);

            // The anchored patterns require the name to start with the base name "Sales" rather
            // than the GUID-bearing full name, then the revision. GTI_Install adds "_GI_" and
            // check-in adds nothing before the space, followed by the date and time to the minute.
            Assert.Matches(@"^Sales_Rev_3_GI_ \d{4}-\d{2}-\d{2} \d{2}-\d{2}\.VP0$", install);
            Assert.Matches(@"^Sales_Rev_3 \d{4}-\d{2}-\d{2} \d{2}-\d{2}\.VP0$", checkIn);
        }

        [Fact]
        public void DatabaseTypesMapToPackageTypesAndBack()
        {
            Assert.Equal(DBType.GTIMaster, PackageFile.RenlenorDBTypeToPackageDBType(DataBaseType.Master));
            Assert.Equal(DBType.NationalMasterProduction, PackageFile.RenlenorDBTypeToPackageDBType(DataBaseType.National));
            Assert.Equal(DBType.NationalOfficeMaster, PackageFile.RenlenorDBTypeToPackageDBType(DataBaseType.NationalOfficeMaster));
            // Test maps to Engagement, while Engagement maps back to Engagement, so this mapping
            // is not a round trip.
            Assert.Equal(DBType.Engagement, PackageFile.RenlenorDBTypeToPackageDBType(DataBaseType.Test));
            Assert.Equal(DBType.NotSet, PackageFile.RenlenorDBTypeToPackageDBType(DataBaseType.DBType));

            Assert.Equal(DataBaseType.Master, PackageFile.PackageDBTypeToRenlenorDBType(DBType.GTIMaster));
            Assert.Equal(DataBaseType.National, PackageFile.PackageDBTypeToRenlenorDBType(DBType.NationalMasterProduction));
            Assert.Equal(DataBaseType.NationalOfficeMaster, PackageFile.PackageDBTypeToRenlenorDBType(DBType.NationalOfficeMaster));
            Assert.Equal(DataBaseType.Engagement, PackageFile.PackageDBTypeToRenlenorDBType(DBType.Engagement));
            // Values with no counterpart here come back as NotSet, as DataBaseType.DBType does
            // above.
            Assert.Equal(DataBaseType.NotSet, PackageFile.PackageDBTypeToRenlenorDBType(DBType.Translation));
        }
    }
}
