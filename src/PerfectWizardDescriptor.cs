/*
 * Holds a hero and a distance. HeroMissionDescription always passes the wizard and Count, and
 * wraps it as single-run. Both accept overloads dispatch to the visitor.
 */
using brasatia.model;
using brasatia.statistics.mission.missions.description;

public class PerfectWizardDescriptor : MissionDescriptor
{ 
	public readonly HeroType Hero;
	public readonly int Distance;

	public PerfectWizardDescriptor(HeroType hero, int distance)
	{ 

        this.Hero = hero;
        this.Distance = distance;
	}

	public void accept(MissionDescriptorVisitor visitor)
	{
		visitor.visit(this);
	}

	public T accept<T, A>(MissionDescriptorVisitor<T, A> visitor, A arg)
	{
		return visitor.visit(this, arg);
	}

    
}
