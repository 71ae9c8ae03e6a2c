namespace DilitechUnityShare.Diagnosis
{
    /// <summary>
    /// Server answer to a diagnosis upload.
    /// </summary>
    public class UploadAppDiagnosisResponse
    {
        public bool IsOperationSuccess { get; set; }
        public string ErrorMessage { get; set; }
    }
}
