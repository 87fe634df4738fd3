/*
 * Runs the parser on a sample 835 file and on an inline two-group interchange, then checks what
 * X835Processor builds: check, payer and payee fields, claims with patients, providers, dates and
 * service lines, and claim, service and provider adjustments. It also checks that amounts read the
 * same under another culture and what each Process call returns. Most tests go through
 * ProcessSample, which processes the sample with file id 1 and requires exactly one transaction.
 * The processor adds transactions across Process calls, so a test that checks totals builds its
 * own processor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using OopFactory.X12.Parsing;
using OopFactory.X12.Parsing.Model;
using x12.EraParser.Era;
using Xunit;

namespace x12.EraParser.Tests
{
    public class EraParserTests
    {
        /// <summary>
        /// The relative path resolves against the current working directory, so the sample file
        /// must sit there when the tests run.
        /// </summary>
        const string SamplePath = "sample.835";

        // One interchange of two function groups: the first holds a transaction of two LX loops,
        // the second a transaction of one.
        const string TwoGroups =
            "ISA*00*          *00*          *ZZ*PAYERSENDER    *ZZ*CLINICRECEIVER *260110*1200*^*00501*000000102*0*P*:~" +
            "GS*HP*PAYERSENDER*CLINICRECEIVER*20260110*1200*1*X*005010X221A1~" +
            "ST*835*0001~BPR*I*300*C*CHK************20260112~TRN*1*CHK1*1512345678~" +
            "N1*PR*ACME HEALTH PLAN~N3*100 INSURANCE WAY~N4*HARTFORD*CT*06103~N1*PE*CLINIC*XX*1234567893~" +
            "LX*1~CLP*A1*1*100*100~DTM*232*20251201~CLP*A2*1*100*100~DTM*232*20251202~" +
            "LX*2~CLP*B1*1*100*100~DTM*232*20251203~SE*15*0001~GE*1*1~" +
            "GS*HP*PAYERSENDER*CLINICRECEIVER*20260110*1200*2*X*005010X221A1~" +
            "ST*835*0002~BPR*I*50*C*CHK************20260112~TRN*1*CHK2*1512345678~" +
            "N1*PR*OTHER PLAN~N3*1 PLAN ROAD~N4*BOSTON*MA*02110~N1*PE*CLINIC*XX*1234567893~LX*1~CLP*C1*1*50*50~DTM*232*20251204~SE*11*0002~GE*1*2~" +
            "IEA*2*000000102~";

        // Parses and processes a file the way Program does.
        static RemittanceTransaction ProcessSample()
        {
            List<Interchange> interchanges = new X12Parser().ParseMultiple(File.OpenRead(SamplePath));
            X835Processor processor = new X835Processor(SamplePath, 1);
            processor.Process(interchanges);
            // Assert.Single fails unless the sample yields exactly one transaction, and returns
            // that transaction.
            return Assert.Single(processor.RemittanceFileContent.Transactions);
        }

        [Fact]
        public void ProgramPrintsTheRemittanceContentAsJson()
        {
            StringWriter output = new StringWriter();
            TextWriter original = Console.Out;
            // Program's JSON goes to Console.Out, so redirecting it here captures the output; the
            // finally puts the original writer back even if the entry point throws.
            Console.SetOut(output);
            try
            {
                // Calls the assembly's entry point by reflection, passing the sample path as the
                // only command-line argument.
                typeof(X835Processor).Assembly.EntryPoint.Invoke(null, new object[] { new[] { SamplePath } });
            }
            finally
            {
                Console.SetOut(original);
            }

            // The output must parse as one JSON document whose Transactions array starts with the
            // sample's transaction.
            JsonElement transaction = JsonDocument.Parse(output.ToString()).RootElement.GetProperty("Transactions")[0];
            Assert.Equal("EFT0001234", transaction.GetProperty("Check").GetProperty("TrnReferenceId").GetString());
            Assert.Equal("PCN1002", transaction.GetProperty("Headers")[0].GetProperty("ClaimPayments")[1].GetProperty("ClaimId").GetString());
        }

        [Fact]
        public void TransactionHasCheckPayerAndPayee()
        {
            RemittanceTransaction transaction = ProcessSample();

            // Expected values mirror the sample's BPR, TRN and name loops: the check amount,
            // method, effective date and reference, then payer and payee names, states and
            // identifiers.
            Assert.Equal(1234.50f, transaction.Check.TotalPaymentAmount);
            Assert.Equal("ACH", transaction.Check.PaymentMethodCode);
            Assert.Equal(new DateTime(2026, 1, 12), transaction.Check.EffectiveDate);
            Assert.Equal("EFT0001234", transaction.Check.TrnReferenceId);
            Assert.Equal("ACME HEALTH PLAN", transaction.Payer.Name);
            Assert.Equal("CT", transaction.Payer.State);
            Assert.Equal("8005551234", transaction.Payer.Telephone);
            Assert.Equal("SUNRISE FAMILY CLINIC", transaction.Payee.Name);
            Assert.Equal("1234567893", transaction.Payee.Identification);
            Assert.Equal("IL", transaction.Payee.State);

            // A transaction without its TRN fails instead of giving a check with no reference.
            X835Processor processor = new X835Processor(SamplePath, 1);
            // Removes the sample's exact TRN text. If the sample's TRN differed, Replace would
            // change nothing, no exception would follow, and the assertion below would fail.
            string withoutTrn = File.ReadAllText(SamplePath).Replace("TRN*1*EFT0001234*1512345678~", "");
            // The test expects the missing segment to surface as a RuntimeBinderException from
            // dynamic member binding, not as a check without a reference.
            Assert.Throws<Microsoft.CSharp.RuntimeBinder.RuntimeBinderException>(() => processor.Process(new X12Parser().ParseMultiple(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(withoutTrn)))));
        }

        [Fact]
        public void ClaimsHavePatientProviderDatesAndServiceLines()
        {
            Header header = Assert.Single(ProcessSample().Headers);
            Assert.Equal(1, header.AssignedNumber);
            Assert.Equal(3, header.ClaimPayments.Count);
            // NumberOfClaims must agree with the list count, 3 in the sample.
            Assert.Equal(3, header.NumberOfClaims);

            ClaimPayment first = header.ClaimPayments[0];
            Assert.Equal("PCN1001", first.ClaimId);
            Assert.Equal(200.00m, first.ChargeAmount);
            Assert.Equal(150.00m, first.PaymentAmount);
            Assert.Equal("DOE", first.Patient.LastName);
            Assert.Equal("1999999984", first.RenderingProvider.Identification);
            Assert.Equal(new DateTime(2025, 12, 1), first.DOS);
            Assert.Equal(new DateTime(2025, 12, 5), first.ClaimDate);
            // Service lines keep file order: 99213 first, then 85025.
            Assert.Equal(new[] { "99213", "85025" }, first.ServicePayments.ConvertAll(s => s.ProcedureCode));
            Assert.Equal(60.00m, first.ServicePayments[1].PaymentAmount);

            // Without DTM*232 and DTM*050 both dates come from the first service line.
            ClaimPayment second = header.ClaimPayments[1];
            Assert.Equal("ROE", second.Patient.LastName);
            Assert.Equal(new DateTime(2025, 12, 15), second.DOS);
            Assert.Equal(new DateTime(2025, 12, 15), second.ClaimDate);

            // A claim-level-only payment, with no service lines and no DTM*232, has no dates.
            ClaimPayment third = header.ClaimPayments[2];
            Assert.Equal("POE", third.Patient.LastName);
            // Assert.Empty needs a non-null collection, so this expects an empty list, not null,
            // for a claim without service lines.
            Assert.Empty(third.ServicePayments);
            Assert.Null(third.DOS);
        }

        [Fact]
        public void ClaimAndServiceLinesHaveTheirOwnAdjustments()
        {
            ClaimPayment claim = ProcessSample().Headers[0].ClaimPayments[0];

            // Assert.Single shows that the service lines' CAS are not counted here; only the
            // claim's one CO adjustment of 30.00 is.
            BaseAdjustment claimAdjustment = Assert.Single(claim.Adjustments);
            Assert.Equal("CO", claimAdjustment.AdjustmentGroupCode);
            Assert.Equal(30.00m, claimAdjustment.AdjustmentAmount);

            // Each reason, amount and quantity triple of one CAS is its own adjustment.
            Assert.Equal(new[] { "1", "2" }, claim.ServicePayments[0].Adjustments.ConvertAll(a => a.ReasonCode));
            // The two adjustments of the first line, 20.00 and 10.00, add up to 30.00.
            Assert.Equal(new[] { 20.00m, 10.00m }, claim.ServicePayments[0].Adjustments.ConvertAll(a => a.AdjustmentAmount));

            BaseAdjustment serviceAdjustment = Assert.Single(claim.ServicePayments[1].Adjustments);
            Assert.Equal("45", serviceAdjustment.ReasonCode);
            Assert.Equal(20.00m, serviceAdjustment.AdjustmentAmount);
            // This one adjustment with reason code 45 also carries a quantity of 1.
            Assert.Equal(1, serviceAdjustment.AdjustmentQuantity);
        }

        [Fact]
        public void ProviderLevelAdjustmentsAreRead()
        {
            // Provider adjustments belong to the transaction, not to any claim or header.
            ProviderAdjustment adjustment = Assert.Single(ProcessSample().ProviderAdjustments);

            Assert.Equal("1512345678", adjustment.ProviderIdentifier);
            Assert.Equal(new DateTime(2026, 12, 31), adjustment.FiscalPeriodDate);
            Assert.Equal("WO", adjustment.AdjustmentRreasonCode);
            Assert.Equal("ADJ0001", adjustment.AdjustmentIdentifier);
            // A negative amount, -10.50, must keep its sign.
            Assert.Equal(-10.50, adjustment.AdjustmentAmount);
        }

        [Fact]
        public void CheckAmountIsReadTheSameUnderACommaCulture()
        {
            CultureInfo original = CultureInfo.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so a culture-dependent parse of 1234.50
            // would misread the amount; the finally restores the culture for later tests on this
            // thread.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1234.50f, ProcessSample().Check.TotalPaymentAmount);
            }
            finally
            {
                CultureInfo.CurrentCulture = original;
            }
        }

        [Fact]
        public void EveryFunctionGroupAndEveryLoop2000IsRead()
        {
            // Assert.Single confirms that both function groups sit inside one interchange.
            Interchange interchange = Assert.Single(new X12Parser().ParseMultiple(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(TwoGroups))));
            // The file name and id are only labels here; this test checks neither.
            X835Processor processor = new X835Processor("two-groups.835", 7);
            // This overload takes a single interchange rather than a list.
            processor.Process(interchange);

            List<RemittanceTransaction> transactions = processor.RemittanceFileContent.Transactions;
            Assert.Equal(new[] { "CHK1", "CHK2" }, transactions.ConvertAll(t => t.Check.TrnReferenceId));
            // The two LX loops of the first transaction become headers 1 and 2, holding two claims
            // and one claim.
            Assert.Equal(new[] { 1, 2 }, transactions[0].Headers.ConvertAll(h => h.AssignedNumber));
            Assert.Equal(new[] { 2, 1 }, transactions[0].Headers.ConvertAll(h => h.NumberOfClaims));
            Assert.Equal("B1", transactions[0].Headers[1].ClaimPayments[0].ClaimId);
            // The second group's transaction is read too, so processing does not stop after the
            // first GS.
            Assert.Equal("C1", transactions[1].Headers[0].ClaimPayments[0].ClaimId);
        }

        [Fact]
        public void EachProcessCallReturnsItsOwnResultAndAddsToTheContent()
        {
            X835Processor processor = new X835Processor("two-groups.835", 7);
            Interchange twoGroups = new X12Parser().ParseMultiple(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(TwoGroups)))[0];

            // Both calls share one processor: the first result counts the two transactions of
            // TwoGroups, the second the sample's one.
            ProcessorResult first = processor.Process(new List<Interchange> { twoGroups });
            ProcessorResult second = processor.Process(new X12Parser().ParseMultiple(File.OpenRead(SamplePath))[0]);

            Assert.Equal(2, first.NumberOfRecords);
            Assert.Equal(1, second.NumberOfRecords);
            Assert.True(first.NumberOfSeconds > 0);
            Assert.Equal(7, second.FileId);
            // The constructor takes no practice id, and the result is expected to report -1.
            Assert.Equal(-1, second.PracticeId);
            // The content keeps everything from both calls: 2 plus 1 gives 3 transactions.
            Assert.Equal(3, processor.RemittanceFileContent.Transactions.Count);
        }
    }
}
