/*
 * Represents a manufacturer by name together with the programs it offers, and answers queries over
 * them: the distinct program names, the positions of one named program, or every position of all
 * programs. ManufacturerList adds lookup of a manufacturer by name ignoring case, which PPreview
 * uses to avoid creating the same manufacturer twice.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Weltanix.Objects.PricePreview
{
    /* Manufacturer */
    public class Manufacturer
    {
        public Manufacturer()
        {
            Initialize();
        }
        public Manufacturer(string name)
        {
            Initialize();

            Name = name;
        }

        /// <summary>
        /// Both constructors start with an empty ProgramList, but the public setter can replace it
        /// with null, which each query method checks for.
        /// </summary>
        private void Initialize()
        {
            Programs = new ProgramList();
        }

        #region Properties

        /// <summary>
        /// Name
        /// </summary>
        public String Name { get; set; }

        public ProgramList Programs { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Keeps the first occurrence of each name in program order; the Contains test is
        /// case-sensitive, so "Oak" and "oak" are both kept.
        /// </summary>
        public List<String> GetProgramNames()
        {
            List<String> programNames = new List<String>();
            if (Programs == null)
                return programNames;

            foreach (Program program in Programs)
                if (!programNames.Contains(program.Name))
                    programNames.Add(program.Name);

            return programNames;
        }

        public List<Position> GetProgramPositions(string name)
        {
            List<Position> positions = new List<Position>();

            if (Programs == null)
                return positions;

            foreach (Program program in Programs)
            {
                // Unlike ProgramList.Get, this comparison does not ignore case, and only the first
                // program with that exact name is read; a match whose Positions is null yields an
                // empty list.
                if(string.Compare(program.Name, name, false) == 0)
                {
                    if (program.Positions == null)
                        return positions;

                    foreach (Position position in program.Positions)
                        positions.Add(position);

                    break;
                }
            }

            return positions;
        }


        /// <summary>
        /// Collects the positions of all programs, in order, into a new PositionList; the Position
        /// objects themselves are shared, not copied.
        /// </summary>
        public PositionList GetPositions()
        {
            PositionList positions = new PositionList();

            if (Programs == null)
                return positions;

            foreach (Program program in Programs)
            {
                if (program.Positions != null && program.Positions.Count > 0)
                {
                    foreach (Position position in program.Positions)
                    {
                        positions.Add(position);
                    }
                }
            }

            return positions;
        }
        #endregion
    }

    public class ManufacturerList : List<Manufacturer>
    {
        public bool Contains(string manufacturerName)
        {
            foreach (Manufacturer manufacturer in this)
                if (String.Compare(manufacturerName, manufacturer.Name, true) == 0)
                    return true;

            return false;
        }


        public Manufacturer Get(string manufacturerName)
        {
            foreach (Manufacturer manufacturer in this)
                if (String.Compare(manufacturerName, manufacturer.Name, true) == 0)
                    return manufacturer;

            return null;
        }
    }
}
