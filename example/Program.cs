// Turns the order in the JSON file named by the first argument into an agreement and prints its
// signing URL.
using Fennorio.AdobeSign;
using Fennorio.AdobeSign.Model;
using Newtonsoft.Json;
using System;
using System.IO;

var order = JsonConvert.DeserializeObject<OrderInfoModel>(File.ReadAllText(args[0]));
Console.WriteLine(new Agreement().GenerateAgreement(order));
