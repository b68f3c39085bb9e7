/*
 * Tests the SQL persistence layer against the SQLite file campfire.db3 in the base directory:
 * insertion and read-back of deployments, schema creation, Unix time conversion, equality of
 * domain rows, and GetObservation filters. The Db helpers build sensors and devices, insert them
 * through InsertObservation, query them through GetCapabilities or GetObservation, and print a
 * deployment as a short summary string that the tests compare. The file outlives test runs, so
 * every description and serial carries a random suffix from Db.U, and each query selects its data
 * by that suffix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telnotro.Cumulous.Persistence;
using Telnotro.Cumulous.Persistence.Pocos;
using Telnotro.Cumulous.Persistence.Sql.Domain;
using Telnotro.Cumulous.Persistence.Sql.Util;
using Xunit;

// All tests share campfire.db3 beside the assembly; run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Persistence.Tests
{
    static class Db
    {
        /// <summary>
        /// Every test shares this one factory, which is created when Db is first used.
        /// </summary>
        public static readonly PersistenceFactory F = PersistenceFactory.GetPersistenceFactory(PersistenceFactory.SQL);

        // Unique per run: the database file outlives test runs.
        public static string U() { return Guid.NewGuid().ToString("N").Substring(0, 10); }

        // Observations at unix seconds 1000, 2000, 3000, ... with Value the raw value as text.
        public static SimpleSensor Sensor(string serial, string sub, string type, string tag, params double[] raws)
        {
            // Each sensor gets exactly one group tag and the Temp/RH product.
            var s = new SimpleSensor { SerialNumber = serial, SubSerialNumber = sub, Observations = new ArrayList(),
                Product = new SimpleProduct { ProductName = "Temp/RH" },
                MeasurementType = new SimpleMeasurementType { MeasurementType = type },
                GroupTags = new ArrayList { new SimpleGroupTag { Name = tag } } };
            // The i-th raw value gets timestamp 1000·(i+1); raws 30 and 10 become 1000 and 2000.
            for (int i = 0; i < raws.Length; i++)
                s.Observations.Add(new SimpleObservation { Timestamp = 1000 * (i + 1), RawValue = raws[i], Value = raws[i].ToString(), UnitOfMeasurement = "u" });
            return s;
        }

        public static SimpleDevice Device(string serial, params SimpleSensor[] sensors)
        {
            // Battery and signal are fixed, since no test checks them.
            return new SimpleDevice { SerialNumber = serial, BatteryPercentage = 90, SignalStrength = 3,
                Product = new SimpleProduct { ProductName = "Temp/RH" }, Sensors = new ArrayList(sensors) };
        }

        /// <summary>
        /// Devices may be omitted, which gives a deployment with no devices; that is enough to
        /// affect the expiry of other deployments.
        /// </summary>
        public static void Insert(string description, long activateAt, params SimpleDevice[] devices)
        {
            var req = new InsertObservationRequest { Deployment = new SimpleDeployment { Description = description, ActivateAt = activateAt, Devices = new ArrayList(devices) } };
            F.InsertObservation().InsertObservation(req);
        }

        /// <summary>
        /// Asks for the single deployment with this description; the optional callback changes the
        /// request before it is sent, for example to add filters.
        /// </summary>
        public static GetObservationResponse Get(string description, Action<GetObservationRequest> set = null)
        {
            var req = new GetObservationRequest { DeploymentDescriptions = new ArrayList { new SimpleDeployment { Description = description } } };
            if (set != null) set(req);
            return F.GetObservation().GetObservation(req);
        }

        public static List<SimpleDeployment> Capabilities(string description)
        {
            // GetCapabilities returns every deployment in the shared file, so only those with this
            // description are kept.
            return F.GetCapabilities().GetCapabilities().Deployments.Cast<SimpleDeployment>().Where(d => d.Description == description).ToList();
        }

        // "A[1(G1)=10,20;2(G2)=40] B[]": devices, sensors by sub-serial with their tags and raw values; r is cut from serials.
        public static string Summary(SimpleDeployment d, string r)
        {
            // Sensors with null Observations, as Capabilities returns them, print an empty list
            // after "=". The suffix r is removed so the expected strings can stay fixed.
            return string.Join(" ", d.Devices.Cast<SimpleDevice>().Select(dev => dev.SerialNumber.Replace(r, "") + "[" +
                string.Join(";", dev.Sensors.Cast<SimpleSensor>().Select(s => s.SubSerialNumber + "(" +
                    string.Join(",", s.GroupTags.Cast<SimpleGroupTag>().Select(t => t.Name)) + ")=" +
                    string.Join(",", (s.Observations ?? new ArrayList()).Cast<SimpleObservation>().Select(o => o.RawValue)))) + "]"));
        }
    }

    public class SqlJobTests
    {
        [Fact]
        public void InsertedDeploymentReadsBackThroughCapabilitiesAndObservations()
        {
            string r = Db.U(), desc = "Job " + r;
            // Set two seconds back, so a write made during this test is certain to count as later.
            DateTime start = DateTime.UtcNow.AddSeconds(-2);
            var a = Db.Device("A" + r, Db.Sensor("A" + r, "1", "Temperature", "G1", 30, 10), Db.Sensor("A" + r, "2", "RH", "G2", 40));
            a.Position = new SimplePosition { Name = "post", X = 1, Y = 2, Z = 3 };
            ((SimpleSensor)a.Sensors[0]).Position = new SimplePosition { Name = "probe", X = 4 };
            // Device A has two sensors, the first with two observations; device B has one.
            Db.Insert(desc, 7, a, Db.Device("B" + r, Db.Sensor("B" + r, "1", "Temperature", "G1", 50)));

            var caps = Db.Capabilities(desc);
            Assert.Single(caps);
            Assert.Equal(7, caps[0].ActivateAt);
            // ExpireAt 0 marks a deployment that has not expired.
            Assert.Equal(0, caps[0].ExpireAt);
            // Capabilities lists devices, sensors and tags but no observations, so every "=" is
            // followed by nothing.
            Assert.Equal("A[1(G1)=;2(G2)=] B[1(G1)=]", Db.Summary(caps[0], r));

            var resp = Db.Get(desc);
            Assert.Single(resp.Deployments);
            // GetObservation adds the raw values in the order they were inserted.
            Assert.Equal("A[1(G1)=30,10;2(G2)=40] B[1(G1)=50]", Db.Summary((SimpleDeployment)resp.Deployments[0], r));
            var obs = ((SimpleSensor)((SimpleDevice)((SimpleDeployment)resp.Deployments[0]).Devices[0]).Sensors[0]).Observations.Cast<SimpleObservation>().ToList();
            Assert.Equal(new long[] { 1000, 2000 }, obs.Select(o => o.Timestamp));
            Assert.Equal(new[] { "30", "10" }, obs.Select(o => o.Value));
            Assert.Equal("u", obs[0].UnitOfMeasurement);

            // Beside the assembly (the runner shadow-copies it, so its Location lies elsewhere).
            Assert.True(File.GetLastWriteTimeUtc(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "campfire.db3")) > start);
        }

        [Fact]
        public void InsertReusesDeploymentWithSameDescriptionAndActivationAndExpiresOtherOpenOnes()
        {
            string r = Db.U(), x = "X " + r, y = "Y " + r;
            Db.Insert(x, 5, Db.Device("D" + r, Db.Sensor("S" + r, "1", "Temperature", "G", 1)));
            // A second deployment that is activated while x is open.
            Db.Insert(y, 5);
            var again = Db.Sensor("S" + r, "1", "Temperature", "G", 2);
            ((SimpleObservation)again.Observations[0]).Timestamp = 1500;
            // Same description and activation as before, so the existing x row is reused instead
            // of a new one being made.
            Db.Insert(x, 5, Db.Device("D" + r, again));

            var xs = Db.Capabilities(x);
            Assert.Single(xs);
            // x was expired by the insert of y and stays expired when it is reused.
            Assert.NotEqual(0, xs[0].ExpireAt);
            Assert.Equal(0, Db.Capabilities(y)[0].ExpireAt);
            // Both observations now sit under the one sensor: 1 at 1000 and 2 at 1500.
            Assert.Equal("D[1(G)=1,2]", Db.Summary((SimpleDeployment)Db.Get(x).Deployments[0], r));

            // A different activation time creates a second x deployment.
            Db.Insert(x, 6);
            Assert.Equal(new long[] { 5, 6 }, Db.Capabilities(x).Select(d => d.ActivateAt).OrderBy(v => v));
            Assert.Equal(0, Db.Capabilities(x).Single(d => d.ActivateAt == 6).ExpireAt);
            // The new open deployment expires y.
            Assert.NotEqual(0, Db.Capabilities(y)[0].ExpireAt);
        }

        [Fact]
        public void SchemaAndSeedRowsAreMadeOnceOnAnEmptyDatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), "schema-" + Db.U() + ".db3");
            // The normal configuration, pointed at a new empty file instead of campfire.db3.
            var config = new SessionFactoryHelper().GetConfiguration();
            config.SetProperty("connection.connection_string", "Data Source=" + file + ";Version=3;");
            using (var factory = config.BuildSessionFactory())
            {
                // Run twice to show that a second check adds no tables and does not seed again.
                for (int i = 0; i < 2; i++)
                    using (var session = factory.OpenSession())
                        SchemaHelper.checkTableExistence(config, session);
                using (var session = factory.OpenSession())
                {
                    // 13 mapped tables and sqlite_sequence; the seed's rows once.
                    Assert.Equal(14L, Convert.ToInt64(session.CreateSQLQuery("select count(*) from sqlite_master where type = :t").SetParameter("t", "table").UniqueResult()));
                    // These are the row counts one seeding gives; a second seeding would change
                    // them.
                    Assert.Equal(new long[] { 1, 2, 29, 22 }, new[] { "modules", "module_types", "products", "measurement_types" }
                        .Select(t => Convert.ToInt64(session.CreateSQLQuery("select count(*) from " + t).UniqueResult())));
                }
            }
            // Runs only if the assertions pass; a failure leaves the temporary file behind.
            File.Delete(file);
        }

        [Fact]
        public void SensorWithAnEmptyTagListIsStoredWithoutTags()
        {
            string r = Db.U(), desc = "NoTag " + r;
            var s = Db.Sensor("N" + r, "1", "Temperature", "G", 5);
            s.GroupTags = new ArrayList();
            Db.Insert(desc, 1, Db.Device("N" + r, s));
            // An empty tag list prints as "()".
            Assert.Equal("N[1()=5]", Db.Summary((SimpleDeployment)Db.Get(desc).Deployments[0], r));
        }

        [Fact]
        public void FailedTableCheckIsRepeatedOnTheNextInsert()
        {
            // The real database is moved aside under a name with the suffix, and the finally block
            // puts it back.
            string r = Db.U(), desc = "Check " + r, db = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "campfire.db3"), kept = db + "." + r;
            // Makes sure campfire.db3 exists before it is moved.
            Db.Insert(desc, 1);
            File.Move(db, kept);
            try
            {
                // 4096 'x' bytes are not a valid SQLite file; ResetFactory rebuilds the factory
                // against it, so the table check fails and the insert throws.
                File.WriteAllText(db, new string('x', 4096));
                var req = new InsertObservationRequest { ResetFactory = true, Deployment = new SimpleDeployment { Description = desc, ActivateAt = 1, Devices = new ArrayList() } };
                Assert.ThrowsAny<Exception>(() => Db.F.InsertObservation().InsertObservation(req));
                // An empty file now: the check runs again and makes the tables.
                File.Delete(db);
                // Succeeds only if the failed check was not remembered as done.
                Db.Insert(desc, 1);
                Assert.Single(Db.Capabilities(desc));
            }
            finally
            {
                File.Delete(db);
                File.Move(kept, db);
            }
        }

        [Fact]
        public void UnixTimeOfUtcAndLocalTimesAgreeWithTheClockUnderAnOffset()
        {
            string tz = Environment.GetEnvironmentVariable("TZ");
            // TimeZoneInfo.ClearCachedData drops the cached local zone, so the TZ change applies
            // where the runtime reads TZ.
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
            TimeZoneInfo.ClearCachedData();
            try
            {
                var utc = new DateTime(2020, 7, 1, 0, 0, 0, DateTimeKind.Utc);
                // 2020-07-01 00:00 UTC is 18444 days after the epoch: 18444 × 86400 = 1593561600.
                Assert.Equal(1593561600L, DateTimeHelper.getUnixTime(utc));
                // The same instant as local Berlin time (UTC+2 in summer) has to give the same
                // value.
                Assert.Equal(1593561600L, DateTimeHelper.getUnixTime(utc.ToLocalTime()));
                // getUnixTime() reads the clock after the first value is taken, so the difference
                // is 0, or -1 across a second boundary.
                Assert.InRange(DateTimeHelper.getUnixTime(DateTime.UtcNow) - DateTimeHelper.getUnixTime(), -1, 0);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        public static IEnumerable<object[]> DomainTypes()
        {
            // Yields every type in the namespace of Deployments, one test case each.
            return typeof(Deployments).Assembly.GetTypes().Where(t => t.Namespace == typeof(Deployments).Namespace).Select(t => new object[] { t });
        }

        // Rows are equal by their stored id; unsaved ones (id 0) only to themselves.
        [Theory, MemberData(nameof(DomainTypes))]
        public void DomainRowsAreEqualByStoredId(Type type)
        {
            // Each type needs a parameterless constructor and a settable Id property.
            Func<long, object> row = id => { object o = Activator.CreateInstance(type); type.GetProperty("Id").SetValue(o, id); return o; };
            object a = row(1), b = row(2);
            Assert.NotEqual(a, b);
            Assert.Equal(a, row(1));
            // A set size of 2 shows that GetHashCode agrees with Equals for equal ids.
            Assert.Equal(2, new HashSet<object> { a, b, row(1) }.Count);
            Assert.NotEqual(row(0), row(0));
        }
    }

    /// <summary>
    /// The fixture data is inserted once and shared by all the cases of this class.
    /// </summary>
    public class GetObservationFilterTests : IClassFixture<GetObservationFilterTests.Data>
    {
        public class Data
        {
            public readonly string R = Db.U();
            public string Desc { get { return "Filters " + R; } }
            public Data()
            {
                // A's sensor 1 holds 10, 20 and 30 at 1000, 2000 and 3000; A's sensor 2 holds 40
                // at 1000; B's sensor holds 0 at 1000 and 50 at 2000.
                Db.Insert(Desc, 1,
                    Db.Device("A" + R, Db.Sensor("A" + R, "1", "Temperature", "G1", 10, 20, 30), Db.Sensor("A" + R, "2", "RH", "G2", 40)),
                    Db.Device("B" + R, Db.Sensor("B" + R, "1", "Temperature", "G1", 0, 50)));
            }
        }

        readonly Data data;
        public GetObservationFilterTests(Data data) { this.data = data; }

        static TemporalFilter Time(string op, long start, long end)
        {
            // Unix seconds become local times; a bound the operator does not use is given as 0.
            return new TemporalFilter { Operator = op, Time = new TimePeriod {
                Start = DateTimeOffset.FromUnixTimeSeconds(start).LocalDateTime, End = DateTimeOffset.FromUnixTimeSeconds(end).LocalDateTime } };
        }

        static ComparisonFilter Cmp(string sensor, string op, decimal value, bool raw = true, decimal upper = 0)
        {
            // UseRaw defaults to true; ValueUpper is used only by Between.
            return new ComparisonFilter { SensorSerialNumber = sensor, Operator = op, Value = value, ValueUpper = upper, UseRaw = raw };
        }

        public static IEnumerable<object[]> Cases()
        {
            const string all = "A[1(G1)=10,20,30;2(G2)=40] B[1(G1)=0,50]";
            // Each case pairs a request setter with the expected summary; the setter takes the
            // suffix because it is known only when the fixture runs.
            Func<string, Action<string, GetObservationRequest>, object[]> c = (expected, set) => new object[] { set, expected };
            yield return c(all, (r, q) => { });
            // Filtering by device drops A entirely.
            yield return c("B[1(G1)=0,50]", (r, q) => q.DeviceSerialNumbers = new ArrayList { "B" + r });
            // A sensor serial is "serial-subserial"; B stays listed but has no sensors.
            yield return c("A[2(G2)=40] B[]", (r, q) => q.SensorSerialNumbers = new ArrayList { "A" + r + "-2" });
            yield return c("A[1(G1)=10,20,30] B[1(G1)=0,50]", (r, q) => q.MeasurementTypes = new ArrayList { "Temperature" });
            yield return c("A[2(G2)=40] B[]", (r, q) => q.GroupTags = new ArrayList { "G2" });
            // during: inclusive; after/before: exclusive; the operator's case does not matter.
            yield return c("A[1(G1)=20,30;2(G2)=] B[1(G1)=50]", (r, q) => q.TimePeriod = Time("During", 1500, 3000));
            // Exclusive: 2000 itself is dropped, so only 3000 is left.
            yield return c("A[1(G1)=30;2(G2)=] B[1(G1)=]", (r, q) => q.TimePeriod = Time("after", 2000, 0));
            // Only observations at 1000 are left.
            yield return c("A[1(G1)=10;2(G2)=40] B[1(G1)=0]", (r, q) => q.TimePeriod = Time("BEFORE", 0, 2000));
            // An unknown operator leaves the time unfiltered.
            yield return c(all, (r, q) => q.TimePeriod = Time("Around", 0, 0));
            // Comparison filters touch only the sensor they name ("serial-subserial", any case).
            yield return c("A[1(G1)=20;2(G2)=40] B[1(G1)=0,50]", (r, q) => q.Filters = new[] { Cmp("A" + r + "-1", "EqualTo", 20, false) });
            // A lower-case letter and an upper-cased suffix still match A's sensor 1.
            yield return c("A[1(G1)=10,30;2(G2)=40] B[1(G1)=0,50]", (r, q) => q.Filters = new[] { Cmp("a" + r.ToUpperInvariant() + "-1", "NotEqualTo", 20) });
            yield return c("A[1(G1)=10;2(G2)=40] B[1(G1)=0,50]", (r, q) => q.Filters = new[] { Cmp("A" + r + "-1", "LessThan", 20) });
            yield return c("A[1(G1)=30;2(G2)=40] B[1(G1)=0,50]", (r, q) => q.Filters = new[] { Cmp("A" + r + "-1", "GreaterThan", 20) });
            yield return c("A[1(G1)=10,20;2(G2)=40] B[1(G1)=0,50]", (r, q) => q.Filters = new[] { Cmp("A" + r + "-1", "LessThanOrEqualTo", 20) });
            yield return c("A[1(G1)=20,30;2(G2)=40] B[1(G1)=0,50]", (r, q) => q.Filters = new[] { Cmp("A" + r + "-1", "GreaterThanOrEqualTo", 20, false) });
            // Null drops both of B's values; Between keeps 10 and 20, the bounds included.
            yield return c("A[1(G1)=10,20;2(G2)=40] B[1(G1)=]", (r, q) => q.Filters = new[] { Cmp("A" + r + "-1", "Between", 10, true, 20), Cmp("B" + r + "-1", "Null", 0) });
            // 0 is a bound like any other.
            yield return c("A[1(G1)=10,20,30;2(G2)=40] B[1(G1)=0]", (r, q) => q.Filters = new[] { Cmp("A" + r + "-1", "GreaterThan", 0), Cmp("B" + r + "-1", "EqualTo", 0) });
            // No value in A is below 0, and B's 0 lies within Between 0 and 10.
            yield return c("A[1(G1)=;2(G2)=40] B[1(G1)=0]", (r, q) => q.Filters = new[] { Cmp("A" + r + "-1", "LessThan", 0), Cmp("B" + r + "-1", "Between", 0, true, 10) });
        }

        [Theory, MemberData(nameof(Cases))]
        public void FiltersSelectDevicesSensorsTagsAndObservations(Action<string, GetObservationRequest> set, string expected)
        {
            var resp = Db.Get(data.Desc, q => set(data.R, q));
            // Single fails if the filters ever return more than one deployment or none.
            Assert.Equal(expected, Db.Summary((SimpleDeployment)resp.Deployments.Cast<SimpleDeployment>().Single(), data.R));
        }

        [Theory]
        [InlineData("During", "A start time and an end time are required")]
        [InlineData("After", "A start time is required")]
        [InlineData("Before", "A end time is required")]
        [InlineData(null, "A least one deployment name must be included")]
        public void MissingTimeOrDeploymentListIsAnError(string op, string message)
        {
            // Throws requires exactly Exception, not a subclass.
            var e = Assert.Throws<Exception>(() => Db.Get(data.Desc, q =>
            {
                // With the deployment list removed, the request names no deployment.
                if (op == null) q.DeploymentDescriptions = null;
                else q.TimePeriod = new TemporalFilter { Operator = op };
            }));
            Assert.StartsWith("Database Error: ", e.Message);
            Assert.Contains(message, e.Message);
        }
    }
}
