// Per-stage damage settings; the stage data holds none yet.
public class StageDamageData
{
}
