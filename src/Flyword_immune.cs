/*
 * The "immune" word over an npc a hit could not touch; it moves as the "miss" word does.
 */
public class Flyword_immune : Flyword_miss
{
}
