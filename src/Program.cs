/*
 * Parses the X12 file named by the first argument into interchanges, runs them through an
 * X835Processor, and prints the collected remittance content as indented JSON.
 */
using x12.EraParser.Era;
using OopFactory.X12.Parsing;
using OopFactory.X12.Parsing.Errors;
using OopFactory.X12.Parsing.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace x12.EraParser
{
    class Program
    {
        static void Main(string[] args)
        {
            // The input path is the first argument; without one, this fixed default is read.
            string parsingFileName = args.Length > 0 ? args[0] : @"D:\X12\Data\x835ParserTest.rpt";
            
            List<Interchange> interchange = null;
            // FileMode.Open makes a missing file throw here rather than create one.
            FileStream fs = new FileStream(parsingFileName, FileMode.Open, FileAccess.Read);
            X12Parser parser = new X12Parser();
            interchange = parser.ParseMultiple(fs);

            // The file id is fixed at 1, and Process's returned counts go unused.
            X835Processor processor = new X835Processor(parsingFileName, 1);
            processor.Process(interchange);
            RemittanceFileContent f = processor.RemittanceFileContent;
            Console.WriteLine(JsonSerializer.Serialize(f, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
