/// <summary>
/// HouseLayoutSolutionDto.ProviderType values: 1 the standard plan.
/// </summary>
public enum ProviderType
{
    Standard = 1,
}
