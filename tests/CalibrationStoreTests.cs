/*
 * Runs the FenveRia repositories against a database file in a new temporary folder.
 * CalibrationStoreFixture makes the store use that file by writing an appsettings.Development.json
 * with DatabasePath beside the test binaries. Each step opens its own FenveRiaDBContext and
 * commits with SaveChanges. Read-backs use a fresh context, so assertions see stored rows and not
 * objects a context still tracks. Names and tags come from NewId Guids, so tests sharing the one
 * database never collide, and filters on a tag find only that test's rows. AddSite and AddSensor
 * build the company, site and sensor rows that the sensor and calibration tests depend on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using DatabaseOperationsLinqCore;
using FenveRia.Contracts;
using FenveRia.DALCore;
using Microsoft.EntityFrameworkCore;
using SensorClassCore;
using SensorCommunicationCore.Contracts;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Points the store at a database file in a new temporary folder through the optional
    /// appsettings.Development.json override beside the test binaries; removes both afterwards.
    /// </summary>
    public class CalibrationStoreFixture : IDisposable
    {
        /// <summary>
        /// CreateTempSubdirectory makes a new, uniquely named folder prefixed calstore under the
        /// temp path.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("calstore").FullName;
        readonly string overrideFile = Path.Combine(AppContext.BaseDirectory, "appsettings.Development.json");

        public CalibrationStoreFixture()
        {
            // Writes {"DatabasePath": "<folder>/store.db"}. xUnit builds this collection fixture
            // before any test in the collection runs, so the file exists before the first context
            // is opened.
            File.WriteAllText(overrideFile, JsonSerializer.Serialize(new { DatabasePath = Path.Combine(folder, "store.db") }));
        }

        public void Dispose()
        {
            File.Delete(overrideFile);
            // The recursive delete removes the database file together with its folder.
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Tests in this collection share one fixture instance and one database file, and xUnit runs
    /// them one after another.
    /// </summary>
    [CollectionDefinition("CalibrationStore")]
    public class CalibrationStoreCollection : ICollectionFixture<CalibrationStoreFixture> { }

    [Collection("CalibrationStore")]
    public class CalibrationStoreTests
    {
        static string NewId() => Guid.NewGuid().ToString();

        /// <summary>Stores a company with the named sites and returns the first site's Id.</summary>
        static string AddSite(string companyName, params string[] siteNames)
        {
            using var db = new FenveRiaDBContext();
            var company = new CompanyEntities { Id = NewId(), CompanyName = companyName };
            new CompanyRepository(db).Insert(company);
            var sites = new SiteRepository(db);
            foreach (var name in siteNames)
                sites.Insert(new SiteEntities { Id = NewId(), CompanyId = company.Id, SiteName = name, BasicHttpConnectionEnabled = "True", BasicHttpNetworkDiscoveryPort = 8080 });
            db.SaveChanges();
            // When no site names are given, as in CompaniesAndUsersKeepUniqueNames, the search
            // finds nothing and the result is null.
            return sites.SearchFor(x => x.CompanyId == company.Id).FirstOrDefault()?.Id;
        }

        static string AddSensor(string sensorId)
        {
            // Each sensor gets its own company named after the sensor id, so the unique
            // company-name rule is never hit.
            var siteId = AddSite("Co " + sensorId, "Plant");
            using var db = new FenveRiaDBContext();
            var sensors = new SensorRepository(db);
            sensors.CreateFromDataTransferObject(siteId, sensorId, new SensorConfiguration { Id = sensorId, SensorName = "Bin 1" });
            db.SaveChanges();
            // Returns the stored row's Guid as a string, not the sensorId. Calibrations refer to
            // the sensor by this row id through SensorIdentity.
            return sensors.GetSensorEntityID(sensorId).ToString();
        }

        [Fact]
        public void GenericRepositoryStoresSearchesAndCopiesTransferObjects()
        {
            // The tag suffix is shared by both users, so the partial-string and EndsWith searches
            // below match only this test's rows.
            var tag = NewId();
            var first = new UserEntities { Id = NewId(), UserName = "ann " + tag, Password = "a", AccessLevel = 1 };
            using (var db = new FenveRiaDBContext())
            {
                var repo = new Repository<UserEntities>(db);
                repo.Insert(first);
                repo.Insert(new UserEntities { Id = NewId(), UserName = "bob " + tag, Password = "b", AccessLevel = 2 });
                db.SaveChanges();
            }
            using (var db = new FenveRiaDBContext())
            {
                var repo = new Repository<UserEntities>(db);
                Assert.Equal(2, repo.SearchByPartialString("UserName", tag).Count());
                var dto = repo.GetDataTransferObject<User>(x => x.UserName == "bob " + tag);
                Assert.Equal(2, dto.AccessLevel);
                dto.AccessLevel = 7;
                // The DTO's change reaches the row only through UpdateFromDataTransferObject.
                // first comes from the earlier, disposed context and is written back with Update.
                repo.UpdateFromDataTransferObject(dto);
                first.Password = "changed";
                repo.Update(first);
                db.SaveChanges();
            }
            using (var db = new FenveRiaDBContext())
            {
                var repo = new Repository<UserEntities>(db);
                // Ordered by UserName, "ann …" comes before "bob …", so the expected passwords are
                // "changed" and then "b", and users[1] is bob with AccessLevel 7.
                var users = repo.GetDataTransferObjectList<User>(repo.SearchFor(x => x.UserName.EndsWith(tag)).OrderBy(x => x.UserName).ToList());
                Assert.Equal(new[] { "changed", "b" }, users.Select(u => u.Password));
                Assert.Equal(7, users[1].AccessLevel);
                repo.Delete(repo.SearchFor(x => x.Id == first.Id).Single());
                db.SaveChanges();
                Assert.Single(repo.GetAll().Where(x => x.UserName.EndsWith(tag)));
                // GetDataTransferObject gives null when no row matches, here because the user was
                // deleted.
                Assert.Null(repo.GetDataTransferObject<User>(x => x.Id == first.Id));
            }
        }

        [Fact]
        public void CompaniesAndUsersKeepUniqueNames()
        {
            var name = "Acme " + NewId();
            AddSite(name);
            using var db = new FenveRiaDBContext();
            // A second company with the same name is refused with ArgumentException at Insert,
            // before any SaveChanges.
            Assert.Throws<ArgumentException>(() => new CompanyRepository(db).Insert(new CompanyEntities { Id = NewId(), CompanyName = name }));

            var users = new UserRepository(db);
            var user = new User { Id = NewId(), UserName = name, Password = "one", AccessLevel = 3 };
            users.CreateFromDataTransferObject(user);
            db.SaveChanges();
            // The same rule applies to user names created from a DTO, while an update of the
            // existing user by DTO goes through.
            Assert.Throws<ArgumentException>(() => users.CreateFromDataTransferObject(new User { Id = NewId(), UserName = name, Password = "two" }));
            user.Password = "three";
            users.UpdateFromDataTransferObject(user);
            db.SaveChanges();
            // AsNoTracking makes the query return the stored values rather than the instance this
            // context already tracks.
            Assert.Equal("three", users.SearchFor(x => x.UserName == name).AsNoTracking().Single().Password);
        }

        [Fact]
        public void SitesAreFoundByCompany()
        {
            var company = "Quarry " + NewId();
            AddSite(company, "North", "South");
            // The same site name under another company must not appear in the search below.
            AddSite("Other " + company, "North");
            using var db = new FenveRiaDBContext();
            var sites = new SiteRepository(db);
            Assert.Equal(new[] { "North", "South" }, sites.SearchByCompanyName(company).Select(x => x.SiteName).OrderBy(x => x).ToArray());
            // An unknown company gives null rather than an empty sequence, and an unknown site
            // name below does the same.
            Assert.Null(sites.SearchByCompanyName("no such company " + company));
            Site south = sites.GetSite("South", company);
            Assert.Equal("True", south.BasicHttpConnectionEnabled);
            Assert.Equal(8080, south.BasicHttpNetworkDiscoveryPort);
            Assert.Null(sites.GetSite("East", company));
        }

        [Fact]
        public void SensorsAreStoredFromTheirConfiguration()
        {
            var sensorId = "S" + NewId();
            var rowId = AddSensor(sensorId);
            var otherSite = AddSite("Moved " + sensorId, "Yard");
            var calibration = NewId();
            using (var db = new FenveRiaDBContext())
            {
                var sensors = new SensorRepository(db);
                // A second row for an existing SensorId is refused even under a different site.
                Assert.Throws<ArgumentException>(() => sensors.Insert(new SensorEntities { Id = NewId(), SensorId = sensorId, SiteId = otherSite }));
                // Passing otherSite moves the sensor there, as GetSiteID confirms below, and the
                // contract's fields replace the stored ones.
                sensors.UpdateFromDataTransferObject(otherSite, sensorId, new SensorConfiguration
                {
                    Id = sensorId, SensorName = "Bin 2", CurrentCalibrationInUse = calibration,
                    CustomConfigs = Sensor.SensorConfig.HM06, ConfigMaterialTempLowAlarm = 4.5
                });
                db.SaveChanges();
            }
            using (var db = new FenveRiaDBContext())
            {
                var sensors = new SensorRepository(db);
                var read = sensors.GetDataTransferObject(x => x.SensorId == sensorId);
                Assert.Equal(sensorId, read.Id);
                Assert.Equal("Bin 2", read.SensorName);
                Assert.Equal(calibration, read.CurrentCalibrationInUse);
                Assert.Equal(Sensor.SensorConfig.HM06, read.CustomConfigs);
                Assert.Equal(4.5, read.ConfigMaterialTempLowAlarm);
                Assert.Equal(Guid.Parse(otherSite), sensors.GetSiteID(sensorId));
                Assert.Equal(Guid.Parse(rowId), sensors.GetSensorEntityID(sensorId));
                // An unknown sensor id gives Guid.Empty from GetSensorEntityID and null from
                // GetDataTransferObject.
                Assert.Equal(Guid.Empty, sensors.GetSensorEntityID("missing"));
                Assert.Null(sensors.GetDataTransferObject(x => x.SensorId == "missing"));
            }
        }

        [Fact]
        public void CalibrationsAndPointsAreStoredFromContracts()
        {
            var sensorRow = AddSensor("C" + NewId());
            // SensorIdentity holds the sensor's row id from AddSensor, not its SensorId.
            var cal = new Calibration { Id = NewId(), Name = "Sand", SensorIdentity = sensorRow, Acoeff = 1.5, CalibrationType = 2 };
            var point = new CalibrationPoint { Id = NewId(), CalibrationId = cal.Id, Unscaled = 40, Moisture = 5, Include = true, Person = "QA" };
            using (var db = new FenveRiaDBContext())
            {
                new CalibrationRepository(db).CreateFromDataTransferObject(sensorRow, cal);
                new CalibrationPointRepository(db).CreateFromDataTransferObject(cal.Id, point);
                db.SaveChanges();
            }
            cal.Acoeff = 2.5;
            point.Moisture = 6;
            using (var db = new FenveRiaDBContext())
            {
                new CalibrationRepository(db).UpdateFromDataTransferObject(sensorRow, cal);
                new CalibrationPointRepository(db).UpdateFromDataTransferObject(cal.Id, point);
                db.SaveChanges();
            }
            using (var db = new FenveRiaDBContext())
            {
                var repo = new CalibrationRepository(db);
                var stored = repo.SearchFor(x => x.Id == cal.Id).Include(x => x.CalibrationPointEntities).Single();
                // LastModified is text in the UTC format yyyy-MM-ddTHH:mm:ss.fffZ. It is parsed as
                // universal, and being under a minute old shows that saving the update set it.
                var stamp = DateTime.ParseExact(stored.LastModified, "yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                Assert.InRange(DateTime.UtcNow - stamp, TimeSpan.Zero, TimeSpan.FromMinutes(1));
                Assert.Equal(2.5, stored.Acoeff);
                var storedPoint = Assert.Single(stored.CalibrationPointEntities);
                // The entity stores Include as the text "True", while the contract read below
                // exposes it as the bool true.
                Assert.Equal("True", storedPoint.Include);
                var readPoint = new CalibrationPointRepository(db).GetDataTransferObject<CalibrationPoint>(x => x.CalibrationId == cal.Id);
                // Moisture is 6 because the second context's update replaced the 5 given at
                // creation.
                Assert.Equal((6.0, true, "QA"), (readPoint.Moisture, readPoint.Include, readPoint.Person));
                Assert.Equal(2, repo.GetDataTransferObject<Calibration>(x => x.Id == cal.Id).CalibrationType);
            }
        }

        [Fact]
        public void TransferObjectsWithoutIdGetAKeyAndUpdatesByNameKeepIt()
        {
            var name = "New " + NewId();
            var sensorRow = AddSensor("N" + NewId());
            using (var db = new FenveRiaDBContext())
            {
                // These contracts carry no Id; each gets a key on create, and the point's key is
                // checked below to parse as a Guid.
                new UserRepository(db).CreateFromDataTransferObject(new User { UserName = name, Password = "one" });
                new CalibrationRepository(db).CreateFromDataTransferObject(sensorRow, new Calibration { Name = name, SensorIdentity = sensorRow });
                db.SaveChanges();
                // The calibration must be saved before this query can find it and its generated
                // Id.
                var calId = new CalibrationRepository(db).SearchFor(x => x.Name == name).Single().Id;
                new CalibrationPointRepository(db).CreateFromDataTransferObject(calId, new CalibrationPoint { CalibrationId = calId, Moisture = 5 });
                db.SaveChanges();
                Assert.True(Guid.TryParse(new CalibrationPointRepository(db).SearchFor(x => x.CalibrationId == calId).Single().Id, out _));
            }
            using (var db = new FenveRiaDBContext())
            {
                var users = new UserRepository(db);
                var id = users.SearchFor(x => x.UserName == name).AsNoTracking().Single().Id;
                // A DTO without an Id finds the user by UserName; the tuple check shows the Id is
                // kept and only the password changes.
                users.UpdateFromDataTransferObject(new User { UserName = name, Password = "two" });
                db.SaveChanges();
                var stored = users.SearchFor(x => x.UserName == name).AsNoTracking().Single();
                Assert.Equal((id, "two"), (stored.Id, stored.Password));
                Assert.True(Guid.TryParse(id, out _));
            }
        }

        [Fact]
        public void SensorCalibrationsKeepTheirPoints()
        {
            var sensorRow = AddSensor("P" + NewId());
            // Sensor calibrations go straight through Insert and Update as entities, with no
            // contract in between.
            var cal = new SensorCalibrationEntities { Id = NewId(), Name = "Gravel", SensorIdentity = sensorRow, Bcoeff = 0.2 };
            using (var db = new FenveRiaDBContext())
            {
                new SensorCalibrationRepository(db).Insert(cal);
                new SensorCalibrationPointRepository(db).Insert(new SensorCalibrationPointEntities { Id = NewId(), CalibrationId = cal.Id, Unscaled = 30, TableNumber = 2 });
                db.SaveChanges();
            }
            cal.Bcoeff = 0.3;
            using (var db = new FenveRiaDBContext())
            {
                // cal comes from the first context and is written back here by Update in a new
                // one.
                new SensorCalibrationRepository(db).Update(cal);
                db.SaveChanges();
            }
            using (var db = new FenveRiaDBContext())
            {
                var stored = new SensorCalibrationRepository(db).SearchFor(x => x.SensorIdentity == sensorRow)
                    .Include(x => x.SensorCalibrationPointEntities).Single();
                Assert.Equal(0.3, stored.Bcoeff);
                // This LastModified is read with DateTime.Parse and compared against local time;
                // it must be under a minute old.
                Assert.InRange(DateTime.Now - DateTime.Parse(stored.LastModified), TimeSpan.Zero, TimeSpan.FromMinutes(1));
                // Include loads the single point, whose TableNumber 2 shows it is linked to this
                // calibration.
                Assert.Equal(2, Assert.Single(stored.SensorCalibrationPointEntities).TableNumber);
            }
        }
    }
}
