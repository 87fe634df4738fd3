using System;
using System.Collections.Generic;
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
        const string SamplePath = "sample.835";

        // Parses and processes a file the way Program does.
        static RemittanceTransaction ProcessSample()
        {
            List<Interchange> interchanges = new X12Parser().ParseMultiple(File.OpenRead(SamplePath));
            X835Processor processor = new X835Processor(SamplePath, 1);
            processor.Process(interchanges);
            return Assert.Single(processor.RemittanceFileContent.Transactions);
        }

        [Fact]
        public void ProgramPrintsTheRemittanceContentAsJson()
        {
            StringWriter output = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(output);
            try
            {
                typeof(X835Processor).Assembly.EntryPoint.Invoke(null, new object[] { new[] { SamplePath } });
            }
            finally
            {
                Console.SetOut(original);
            }

            JsonElement transaction = JsonDocument.Parse(output.ToString()).RootElement.GetProperty("Transactions")[0];
            Assert.Equal("EFT0001234", transaction.GetProperty("Check").GetProperty("TrnReferenceId").GetString());
            Assert.Equal("PCN1002", transaction.GetProperty("Headers")[0].GetProperty("ClaimPayments")[1].GetProperty("ClaimId").GetString());
        }

        [Fact]
        public void TransactionHasCheckPayerAndPayee()
        {
            RemittanceTransaction transaction = ProcessSample();

            Assert.Equal(1234.50f, transaction.Check.TotalPaymentAmount);
            Assert.Equal("ACH", transaction.Check.PaymentMethodCode);
            Assert.Equal(new DateTime(2026, 1, 12), transaction.Check.EffectiveDate);
            Assert.Equal("EFT0001234", transaction.Check.TrnReferenceId);
            Assert.Equal("ACME HEALTH PLAN", transaction.Payer.Name);
            Assert.Equal("8005551234", transaction.Payer.Telephone);
            Assert.Equal("SUNRISE FAMILY CLINIC", transaction.Payee.Name);
            Assert.Equal("1234567893", transaction.Payee.Identification);
            Assert.Equal("IL", transaction.Payee.State);
        }

        [Fact]
        public void ClaimsHavePatientProviderDatesAndServiceLines()
        {
            Header header = Assert.Single(ProcessSample().Headers);
            Assert.Equal(1, header.AssignedNumber);
            Assert.Equal(2, header.ClaimPayments.Count);

            ClaimPayment first = header.ClaimPayments[0];
            Assert.Equal("PCN1001", first.ClaimId);
            Assert.Equal(200.00m, first.ChargeAmount);
            Assert.Equal(150.00m, first.PaymentAmount);
            Assert.Equal("DOE", first.Patient.LastName);
            Assert.Equal("1999999984", first.RenderingProvider.Identification);
            Assert.Equal(new DateTime(2025, 12, 1), first.DOS);
            Assert.Equal(new DateTime(2025, 12, 5), first.ClaimDate);
            Assert.Equal(new[] { "99213", "85025" }, first.ServicePayments.ConvertAll(s => s.ProcedureCode));
            Assert.Equal(60.00m, first.ServicePayments[1].PaymentAmount);

            // Without DTM*232 and DTM*050 both dates come from the first service line.
            ClaimPayment second = header.ClaimPayments[1];
            Assert.Equal("ROE", second.Patient.LastName);
            Assert.Equal(new DateTime(2025, 12, 15), second.DOS);
            Assert.Equal(new DateTime(2025, 12, 15), second.ClaimDate);
        }

        [Fact]
        public void ClaimAndServiceLinesHaveTheirOwnAdjustments()
        {
            ClaimPayment claim = ProcessSample().Headers[0].ClaimPayments[0];

            BaseAdjustment claimAdjustment = Assert.Single(claim.Adjustments);
            Assert.Equal("CO", claimAdjustment.AdjustmentGroupCode);
            Assert.Equal(30.00m, claimAdjustment.AdjustmentAmount);

            BaseAdjustment serviceAdjustment = Assert.Single(claim.ServicePayments[1].Adjustments);
            Assert.Equal("45", serviceAdjustment.ReasonCode);
            Assert.Equal(20.00m, serviceAdjustment.AdjustmentAmount);
            Assert.Equal(1, serviceAdjustment.AdjustmentQuantity);
        }

        [Fact]
        public void ProviderLevelAdjustmentsAreRead()
        {
            ProviderAdjustment adjustment = Assert.Single(ProcessSample().ProviderAdjustments);

            Assert.Equal("1512345678", adjustment.ProviderIdentifier);
            Assert.Equal(new DateTime(2026, 12, 31), adjustment.FiscalPeriodDate);
            Assert.Equal("WO", adjustment.AdjustmentRreasonCode);
            Assert.Equal("ADJ0001", adjustment.AdjustmentIdentifier);
            Assert.Equal(-10.50, adjustment.AdjustmentAmount);
        }
    }
}
