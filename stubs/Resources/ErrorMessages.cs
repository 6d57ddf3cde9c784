/// <summary>
/// Stand-in for the error, question and progress texts of the adjustments, levelling, lists and updates
/// (ErrorMessages), whose texts are not part of the code: like the hidden-string stand-ins, each entry
/// returns its own resource name. The format texts keep their placeholders ("{0}".. one per value the callers
/// format into them) after the name, so the values still show.
/// </summary>
public static class ErrorMessages
{
    public static string AdjustmentTitle() { return nameof(AdjustmentTitle); }
    public static string AngleToleranceExceeded() { return nameof(AngleToleranceExceeded) + " {0} {1} {2} {3} {4}"; }
    public static string ConfirmSettingQuestion() { return nameof(ConfirmSettingQuestion); }
    public static string ControlCheckFailed() { return nameof(ControlCheckFailed); }
    public static string DistanceToleranceExceeded() { return nameof(DistanceToleranceExceeded) + " {0} {1} {2} {3}"; }
    public static string ErrorHeading() { return nameof(ErrorHeading); }
    public static string ErrorTitle() { return nameof(ErrorTitle); }
    public static string ExecutionText() { return nameof(ExecutionText); }
    public static string FixedDirectionIncomplete() { return nameof(FixedDirectionIncomplete); }
    public static string GetErrorTitle() { return nameof(GetErrorTitle); }
    public static string GetMissingSection() { return nameof(GetMissingSection); }
    public static string GetProjectReadOnly() { return nameof(GetProjectReadOnly); }
    public static string IdenticalPoints() { return nameof(IdenticalPoints) + " {0} {1}"; }
    public static string InconsistentSums() { return nameof(InconsistentSums); }
    public static string InvalidPointId() { return nameof(InvalidPointId); }
    public static string MissingObservations() { return nameof(MissingObservations) + " {0}"; }
    public static string MissingOrientationQuestion() { return nameof(MissingOrientationQuestion); }
    public static string MultipleFixedDirections() { return nameof(MultipleFixedDirections); }
    public static string NoRedundancy() { return nameof(NoRedundancy); }
    public static string NoResultsToApply() { return nameof(NoResultsToApply); }
    public static string NoUnknowns() { return nameof(NoUnknowns); }
    public static string ObservationCountMismatch() { return nameof(ObservationCountMismatch); }
    public static string PointNotConnected() { return nameof(PointNotConnected) + " {0}"; }
    public static string PointNotFound() { return nameof(PointNotFound) + " {0}"; }
    public static string PointUnderdetermined() { return nameof(PointUnderdetermined) + " {0}"; }
    public static string PointWithoutHeight() { return nameof(PointWithoutHeight) + " {0}"; }
    public static string PointWithoutPosition() { return nameof(PointWithoutPosition) + " {0}"; }
    public static string ProgressAccuracy() { return nameof(ProgressAccuracy); }
    public static string ProgressChecking() { return nameof(ProgressChecking); }
    public static string ProgressConstraints() { return nameof(ProgressConstraints); }
    public static string ProgressCorrections() { return nameof(ProgressCorrections); }
    public static string ProgressDesignMatrix() { return nameof(ProgressDesignMatrix); }
    public static string ProgressInput() { return nameof(ProgressInput); }
    public static string ProgressInversion() { return nameof(ProgressInversion); }
    public static string ProgressNormalEquations() { return nameof(ProgressNormalEquations); }
    public static string ProgressResiduals() { return nameof(ProgressResiduals); }
    public static string ProgressSigma() { return nameof(ProgressSigma); }
    public static string ReciprocalDistance() { return nameof(ReciprocalDistance) + " {0} {1}"; }
    public static string ReferencePointNotFound() { return nameof(ReferencePointNotFound) + " {0}"; }
    public static string RemovePointQuestion() { return nameof(RemovePointQuestion); }
    public static string SigmaOutOfRange() { return nameof(SigmaOutOfRange) + " {0} {1}"; }
    public static string SingleDirection() { return nameof(SingleDirection) + " {0}"; }
    public static string TooFewHelmertPoints() { return nameof(TooFewHelmertPoints); }
    public static string UnmatchedPointsQuestion() { return nameof(UnmatchedPointsQuestion) + " {0}"; }
    public static string ZeroDirectionAccuracy() { return nameof(ZeroDirectionAccuracy) + " {0} {1}"; }
    public static string ZeroDistanceAccuracy() { return nameof(ZeroDistanceAccuracy) + " {0} {1}"; }
    public static string npp() { return nameof(npp); }
    public static string npq() { return nameof(npq); }
    public static string npr() { return nameof(npr); }
    public static string npu() { return nameof(npu) + " {0} {1}"; }
    public static string nqf() { return nameof(nqf) + " {0}"; }
    public static string nqh() { return nameof(nqh) + " {0} {1} {2} {3}"; }
    public static string nqi() { return nameof(nqi) + " {0} {1}"; }
    public static string nqj() { return nameof(nqj) + " {0}"; }
    public static string nqk() { return nameof(nqk) + " {0}"; }
    public static string nqr() { return nameof(nqr); }
    public static string nqt() { return nameof(nqt); }
    public static string nqu() { return nameof(nqu); }
    public static string nqx() { return nameof(nqx) + " {0} {1}"; }
    public static string nre() { return nameof(nre); }
    public static string nrg() { return nameof(nrg) + " {0}"; }
    public static string nri() { return nameof(nri); }
    public static string nrt() { return nameof(nrt); }
    public static string nru() { return nameof(nru); }
    public static string nrw() { return nameof(nrw); }
    public static string nrx() { return nameof(nrx); }
    public static string nrz() { return nameof(nrz); }
    public static string nsa() { return nameof(nsa); }
    public static string nsb() { return nameof(nsb); }
    public static string nsc() { return nameof(nsc); }
}
