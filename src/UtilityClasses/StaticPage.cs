/*
 * Fixed English validation messages for a form that asks for a first and last name, PAN and
 * Aadhaar numbers and uploads of proof documents. Callers read them directly as static fields by
 * name.
 */
namespace BraroDex.UtilityClasses
{
    public static class StaticPage
    {
        public static string InvalidPAN = "Please enter a valid PAN number.";
        public static string EnclosedDocs = "Please upload both KYC documents.";
        public static string IDProofMsg = "Please upload your ID proof (PAN card).";
        public static string AddressProofMsg = "Please upload your address proof (Aadhaar card).";
        public static string FirstLastName = "Please enter your first name and last name.";
        public static string PanAdhaarRequired = "Please enter your PAN and Aadhaar numbers.";
        public static string PanRequired = "Please enter your PAN number.";
        public static string NumberRequired = "Please enter your Aadhaar number.";
    }
}
