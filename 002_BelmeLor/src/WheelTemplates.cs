/*
 * Supplies wheel-layout templates from three sources: eight fixed graphical layouts built on first
 * use and cached in static fields, custom layouts parsed from *.tstmp files by a lazily created
 * singleton, and numeric grids generated on demand. Each layout records wheel centres, sizes,
 * names and position codes, plus axle bars and small triangles, all as fractions between 0 and 1.
 * MatchTemplateFromArray turns position codes and a template type into a layout: custom search for
 * types above 1, exact sequence comparison for type 1, otherwise a generated grid. Init should run
 * with the template folder before Instance is first read. Otherwise Instance initialises itself
 * with an empty path and ends with no custom templates. CompareTo and Matches order and compare
 * layouts by template ID, wheel count and position codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace BelmeLor
{
    /// <summary>
    /// Mixes per-instance state (the custom template list and the standard list) with static state
    /// (the built-in template caches, the singleton and thePath), so the built-in layouts exist
    /// even when no instance has been created.
    /// </summary>
    public class WheelTemplates
    {
        /// <summary>
        /// Singleton set only by Init; Instance calls Init on first read when it is still null.
        /// Calling Init again replaces it, and the previous instance's custom list is no longer
        /// reachable through Instance.
        /// </summary>
        private static WheelTemplates iInstance;

        /// <summary>
        /// Backing list for StandardTemplates; because the field is public, a caller that assigns
        /// it directly bypasses the lazy fill in the getter.
        /// </summary>
        public List<WHTemplate> iStandardTemplates;

        /// <summary>
        /// Lazily built list of the eight built-in layouts; repeated reads return the same list
        /// object, so entries a caller adds or removes persist for that instance.
        /// </summary>
        public List<WHTemplate> StandardTemplates
        {
            get
            {
                // Filled once per instance, but the entries are the shared static template
                // objects, so every instance's list refers to the same eight templates.
                if (iStandardTemplates == null)
                {

                    iStandardTemplates = new List<WHTemplate>();
                    
                    // The order here is the order callers see: the two-axle layouts 2—2, 2—4, 4—2
                    // and 4—4 first, then the three-axle layouts 2—2—2, 2—4—2, 2—4—4 and 4—4—4.
                    iStandardTemplates.Add(BelmeLor.WheelTemplates.WH22);
                    iStandardTemplates.Add(BelmeLor.WheelTemplates.WH24);
                    iStandardTemplates.Add(BelmeLor.WheelTemplates.WH42);
                    iStandardTemplates.Add(BelmeLor.WheelTemplates.WH44);
                    iStandardTemplates.Add(BelmeLor.WheelTemplates.WH222);
                    iStandardTemplates.Add(BelmeLor.WheelTemplates.WH242);
                    iStandardTemplates.Add(BelmeLor.WheelTemplates.WH244);
                    iStandardTemplates.Add(BelmeLor.WheelTemplates.WH444);
                }
                return iStandardTemplates;
            }
        }

        /// <summary>
        /// Four wheels on two axles, one at each end of the front and rear axle. Built on the first
        /// read and returned as the same object afterwards, so changes a caller makes to it are
        /// seen by StandardTemplates, MatchTemplateFromArray and every later reader.
        /// </summary>
        public static BelmeLor.WHTemplate WH22 
        {
            get
            {
                if (iWH22 == null)
                {

                    iWH22 = new WHTemplate();
                    iWH22.templateName = "2—2";
                    iWH22.isGraphicalMode = true;
                    iWH22.templateWidth = 0;
                    iWH22.templateHeight = 0;
                    // Every built-in layout uses ID 1, the value MatchTemplateFromArray requires
                    // before it compares their position codes.
                    iWH22.templateID = 1;
                    // Template-wide wheel size, copied into each wheel by the loop below; 0.19 by
                    // 0.28 is shared by the two-axle layouts, while the three-axle ones use 0.18
                    // by 0.26.
                    iWH22.wheelWidth = 0.19f;
                    iWH22.wheelHeight = 0.28f;
                    // The array length fixes the wheel count that Matches and CompareTo compare,
                    // so it must agree with the number of wheels configured below.
                    iWH22.Wheels = new BelmeLor.WHPosition[4];
                    // Creates every wheel before its coordinates are set, so no slot is left null
                    // when the individual assignments follow.
                    for (int i = 0; i < iWH22.Wheels.Length; i++)
                    {

                        iWH22.Wheels[i] = new BelmeLor.WHPosition();
                        iWH22.Wheels[i].Width = 0.19f;
                        iWH22.Wheels[i].Height = 0.28f;
                    }
                    // Position codes number four slots per axle row: 0–3 for the first row, 4–7
                    // for the second and 8–11 for the third, with 0/3, 4/7 and 8/11 as the end
                    // slots. This layout uses 0, 3, 4, 7, the exact sequence
                    // MatchTemplateFromArray tests for WH22.
                    iWH22.Wheels[0].xCen = 0.19f;
                    iWH22.Wheels[0].yCen = 0.24f;
                    iWH22.Wheels[0].type = 0;
                    iWH22.Wheels[0].position = 0;
                    iWH22.Wheels[1].xCen = 0.78f;
                    iWH22.Wheels[1].yCen = 0.24f;
                    iWH22.Wheels[1].type = 0;
                    iWH22.Wheels[1].position = 3;
                    iWH22.Wheels[2].xCen = 0.19f;
                    iWH22.Wheels[2].yCen = 0.74f;
                    iWH22.Wheels[2].type = 0;
                    iWH22.Wheels[2].position = 4;
                    iWH22.Wheels[3].xCen = 0.78f;
                    iWH22.Wheels[3].yCen = 0.74f;
                    iWH22.Wheels[3].type = 0;
                    iWH22.Wheels[3].position = 7;
                    iWH22.Wheels[0].name = "LF";
                    iWH22.Wheels[1].name = "RF";
                    iWH22.Wheels[2].name = "LR";
                    iWH22.Wheels[3].name = "RR";
                    // One bar per axle row, created in a loop so that no element is null before
                    // its geometry is set.
                    iWH22.Axles = new BelmeLor.AXPosition[2];
                    for (int i = 0; i < iWH22.Axles.Length; i++)
                    {

                        iWH22.Axles[i] = new BelmeLor.AXPosition();
                    }
                    // Each axle bar starts at x 0.1 and is 0.78 wide, ending at 0.88. Its Y is
                    // 0.01 less than the yCen of its row's wheels (0.23 against 0.24), and it is
                    // 0.08 tall.
                    iWH22.Axles[0].X = 0.1f;
                    iWH22.Axles[0].Y = 0.23f;
                    iWH22.Axles[0].Width = 0.78f;
                    iWH22.Axles[0].Height = 0.08f;
                    iWH22.Axles[1].X = 0.1f;
                    iWH22.Axles[1].Y = 0.73f;
                    iWH22.Axles[1].Width = 0.78f;
                    iWH22.Axles[1].Height = 0.08f;
                    // Three triangles, each with three points; the Pts entries stay null until the
                    // assignments after the loop.
                    iWH22.shapes = new BelmeLor.PLYPosition[3];
                    for (int i = 0; i < iWH22.shapes.Length; i++)
                    {

                        iWH22.shapes[i] = new BelmeLor.PLYPosition();

                        // Border and fill receive the same packed colour value from the 0x969696
                        // constant, so each triangle is drawn in one colour.
                        iWH22.shapes[i].clrBorder = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH22.shapes[i].clrFill = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH22.shapes[i].Pts = new BelmeLor.Pt[3];
                    }
                    // Each triangle has a base 0.06 wide, from x 0.47 to 0.53, and a third point
                    // at x 0.5 with a y 0.04 smaller. The three bases sit at y 0.37, 0.5 and 0.63,
                    // between the two axle rows.
                    iWH22.shapes[0].Pts[0] = new BelmeLor.Pt(0.47f, 0.37f);
                    iWH22.shapes[0].Pts[1] = new BelmeLor.Pt(0.53f, 0.37f);
                    iWH22.shapes[0].Pts[2] = new BelmeLor.Pt(0.5f, 0.33f);
                    iWH22.shapes[1].Pts[0] = new BelmeLor.Pt(0.47f, 0.5f);
                    iWH22.shapes[1].Pts[1] = new BelmeLor.Pt(0.53f, 0.5f);
                    iWH22.shapes[1].Pts[2] = new BelmeLor.Pt(0.5f, 0.46f);
                    iWH22.shapes[2].Pts[0] = new BelmeLor.Pt(0.47f, 0.63f);
                    iWH22.shapes[2].Pts[1] = new BelmeLor.Pt(0.53f, 0.63f);
                    iWH22.shapes[2].Pts[2] = new BelmeLor.Pt(0.5f, 0.59f);
                }

                return iWH22;
            }
        }
        /// <summary>
        /// Six wheels: single wheels on the front axle and two at each end of the rear axle. Cached
        /// in iWH24 and shared, as WH22 is.
        /// </summary>
        public static BelmeLor.WHTemplate WH24
        {
            get
            {
                if (iWH24 == null)
                {

                    iWH24 = new WHTemplate();
                    iWH24.templateName = "2—4";
                    iWH24.isGraphicalMode = true;
                    iWH24.templateWidth = 0;
                    iWH24.templateHeight = 0;
                    iWH24.templateID = 1;
                    iWH24.wheelWidth = 0.19f;
                    iWH24.wheelHeight = 0.28f;
                    iWH24.Wheels = new BelmeLor.WHPosition[6];
                    for (int i = 0; i < iWH24.Wheels.Length; i++)
                    {

                        iWH24.Wheels[i] = new BelmeLor.WHPosition();
                        iWH24.Wheels[i].Width = 0.19f;
                        iWH24.Wheels[i].Height = 0.28f;
                    }
                    // Front wheels sit wider apart than in WH22 (x 0.11 and 0.87), lining up with
                    // the rear end wheels, while the rear inner wheels sit at 0.33 and 0.65. Rear
                    // codes 4, 5, 6, 7 fill all four slots of the second row.
                    iWH24.Wheels[0].xCen = 0.11f;
                    iWH24.Wheels[0].yCen = 0.23f;
                    iWH24.Wheels[0].type = 0;
                    iWH24.Wheels[0].position = 0;
                    iWH24.Wheels[1].xCen = 0.87f;
                    iWH24.Wheels[1].yCen = 0.23f;
                    iWH24.Wheels[1].type = 0;
                    iWH24.Wheels[1].position = 3;
                    iWH24.Wheels[2].xCen = 0.11f;
                    iWH24.Wheels[2].yCen = 0.73f;
                    iWH24.Wheels[2].type = 0;
                    iWH24.Wheels[2].position = 4;
                    iWH24.Wheels[3].xCen = 0.33f;
                    iWH24.Wheels[3].yCen = 0.73f;
                    iWH24.Wheels[3].type = 0;
                    iWH24.Wheels[3].position = 5;
                    iWH24.Wheels[4].xCen = 0.65f;
                    iWH24.Wheels[4].yCen = 0.73f;
                    iWH24.Wheels[4].type = 0;
                    iWH24.Wheels[4].position = 6;
                    iWH24.Wheels[5].xCen = 0.87f;
                    iWH24.Wheels[5].yCen = 0.73f;
                    iWH24.Wheels[5].type = 0;
                    iWH24.Wheels[5].position = 7;
                    iWH24.Wheels[0].name = "LF";
                    iWH24.Wheels[1].name = "RF";
                    iWH24.Wheels[2].name = "LRO";
                    iWH24.Wheels[3].name = "LRI";
                    iWH24.Wheels[4].name = "RRI";
                    iWH24.Wheels[5].name = "RRO";
                    iWH24.Axles = new BelmeLor.AXPosition[2];
                    for (int i = 0; i < iWH24.Axles.Length; i++)
                    {

                        iWH24.Axles[i] = new BelmeLor.AXPosition();
                    }
                    // Axle bars match WH22 exactly; only the wheels and the triangle spacing
                    // differ between the two layouts.
                    iWH24.Axles[0].X = 0.1f;
                    iWH24.Axles[0].Y = 0.23f;
                    iWH24.Axles[0].Width = 0.78f;
                    iWH24.Axles[0].Height = 0.08f;
                    iWH24.Axles[1].X = 0.1f;
                    iWH24.Axles[1].Y = 0.73f;
                    iWH24.Axles[1].Width = 0.78f;
                    iWH24.Axles[1].Height = 0.08f;
                    iWH24.shapes = new BelmeLor.PLYPosition[3];
                    for (int i = 0; i < iWH24.shapes.Length; i++)
                    {

                        iWH24.shapes[i] = new BelmeLor.PLYPosition();

                        iWH24.shapes[i].clrBorder = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH24.shapes[i].clrFill = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH24.shapes[i].Pts = new BelmeLor.Pt[3];
                    }
                    // Triangles are spaced 0.10 apart (base y 0.37, 0.47, 0.57), closer together
                    // than in WH22.
                    iWH24.shapes[0].Pts[0] = new BelmeLor.Pt(0.47f, 0.37f);
                    iWH24.shapes[0].Pts[1] = new BelmeLor.Pt(0.53f, 0.37f);
                    iWH24.shapes[0].Pts[2] = new BelmeLor.Pt(0.5f, 0.33f);
                    iWH24.shapes[1].Pts[0] = new BelmeLor.Pt(0.47f, 0.47f);
                    iWH24.shapes[1].Pts[1] = new BelmeLor.Pt(0.53f, 0.47f);
                    iWH24.shapes[1].Pts[2] = new BelmeLor.Pt(0.5f, 0.43f);
                    iWH24.shapes[2].Pts[0] = new BelmeLor.Pt(0.47f, 0.57f);
                    iWH24.shapes[2].Pts[1] = new BelmeLor.Pt(0.53f, 0.57f);
                    iWH24.shapes[2].Pts[2] = new BelmeLor.Pt(0.5f, 0.53f);
                }
                return iWH24;
            }
        }

        /// <summary>
        /// Six wheels on three axles, one at each end of every axle, using the smaller wheel size
        /// that all three-axle layouts share.
        /// </summary>
        public static BelmeLor.WHTemplate WH222
        {
            get
            {
                if (iWH222 == null)
                {

                    iWH222 = new WHTemplate();
                    iWH222.templateName = "2—2—2";
                    iWH222.isGraphicalMode = true;
                    iWH222.templateWidth = 0;
                    iWH222.templateHeight = 0;
                    iWH222.templateID = 1;
                    iWH222.wheelWidth = 0.18f;
                    iWH222.wheelHeight = 0.26f;
                    // Three rows are squeezed into the same height as two, which is why the wheel
                    // size drops to 0.18 by 0.26.
                    iWH222.Wheels = new BelmeLor.WHPosition[6];
                    for (int i = 0; i < iWH222.Wheels.Length; i++)
                    {

                        iWH222.Wheels[i] = new BelmeLor.WHPosition();
                        iWH222.Wheels[i].Width = 0.18f;
                        iWH222.Wheels[i].Height = 0.26f;
                    }
                    // Rows sit at yCen 0.16, 0.55 and 0.82. Codes 0, 3, 4, 7, 8, 11 use only the
                    // end slots of each row.
                    iWH222.Wheels[0].xCen = 0.14f;
                    iWH222.Wheels[0].yCen = 0.16f;
                    iWH222.Wheels[0].type = 0;
                    iWH222.Wheels[0].position = 0;
                    iWH222.Wheels[1].xCen = 0.83f;
                    iWH222.Wheels[1].yCen = 0.16f;
                    iWH222.Wheels[1].type = 0;
                    iWH222.Wheels[1].position = 3;
                    iWH222.Wheels[2].xCen = 0.14f;
                    iWH222.Wheels[2].yCen = 0.55f;
                    iWH222.Wheels[2].type = 0;
                    iWH222.Wheels[2].position = 4;
                    iWH222.Wheels[3].xCen = 0.83f;
                    iWH222.Wheels[3].yCen = 0.55f;
                    iWH222.Wheels[3].type = 0;
                    iWH222.Wheels[3].position = 7;
                    iWH222.Wheels[4].xCen = 0.14f;
                    iWH222.Wheels[4].yCen = 0.82f;
                    iWH222.Wheels[4].type = 0;
                    iWH222.Wheels[4].position = 8;
                    iWH222.Wheels[5].xCen = 0.83f;
                    iWH222.Wheels[5].yCen = 0.82f;
                    iWH222.Wheels[5].type = 0;
                    iWH222.Wheels[5].position = 11;
                    iWH222.Wheels[0].name = "LF";
                    iWH222.Wheels[1].name = "RF";
                    iWH222.Wheels[2].name = "LM";
                    iWH222.Wheels[3].name = "RM";
                    iWH222.Wheels[4].name = "LR";
                    iWH222.Wheels[5].name = "RR";
                    // Three bars, one per wheel row.
                    iWH222.Axles = new BelmeLor.AXPosition[3];
                    for (int i = 0; i < iWH222.Axles.Length; i++)
                    {

                        iWH222.Axles[i] = new BelmeLor.AXPosition();
                    }
                    // Each bar's Y is 0.01 less than its row's wheel centres (0.15, 0.54, 0.81);
                    // X, width and height are the same as in the two-axle layouts.
                    iWH222.Axles[0].X = 0.1f;
                    iWH222.Axles[0].Y = 0.15f;
                    iWH222.Axles[0].Width = 0.78f;
                    iWH222.Axles[0].Height = 0.08f;
                    iWH222.Axles[1].X = 0.1f;
                    iWH222.Axles[1].Y = 0.54f;
                    iWH222.Axles[1].Width = 0.78f;
                    iWH222.Axles[1].Height = 0.08f;
                    iWH222.Axles[2].X = 0.1f;
                    iWH222.Axles[2].Y = 0.81f;
                    iWH222.Axles[2].Width = 0.78f;
                    iWH222.Axles[2].Height = 0.08f;
                    // Still three triangles, although this layout has three axles rather than two.
                    iWH222.shapes = new BelmeLor.PLYPosition[3];
                    for (int i = 0; i < iWH222.shapes.Length; i++)
                    {

                        iWH222.shapes[i] = new BelmeLor.PLYPosition();

                        iWH222.shapes[i].clrBorder = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH222.shapes[i].clrFill = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH222.shapes[i].Pts = new BelmeLor.Pt[3];
                    }
                    // Two triangles sit in the wider gap between the first and second rows (base y
                    // 0.3 and 0.4) and one sits between the second and third rows (0.69). Each
                    // third point's y is 0.03 smaller than its base.
                    iWH222.shapes[0].Pts[0] = new BelmeLor.Pt(0.47f, 0.3f);
                    iWH222.shapes[0].Pts[1] = new BelmeLor.Pt(0.53f, 0.3f);
                    iWH222.shapes[0].Pts[2] = new BelmeLor.Pt(0.5f, 0.27f);
                    iWH222.shapes[1].Pts[0] = new BelmeLor.Pt(0.47f, 0.4f);
                    iWH222.shapes[1].Pts[1] = new BelmeLor.Pt(0.53f, 0.4f);
                    iWH222.shapes[1].Pts[2] = new BelmeLor.Pt(0.5f, 0.37f);
                    iWH222.shapes[2].Pts[0] = new BelmeLor.Pt(0.47f, 0.69f);
                    iWH222.shapes[2].Pts[1] = new BelmeLor.Pt(0.53f, 0.69f);
                    iWH222.shapes[2].Pts[2] = new BelmeLor.Pt(0.5f, 0.66f);
                }
                return iWH222;
            }
        }
        /// <summary>
        /// Ten wheels: single wheels on the front axle and two at each end of the middle and rear
        /// axles.
        /// </summary>
        public static BelmeLor.WHTemplate WH244
        {
            get
            {
                if (iWH244 == null)
                {
                    iWH244 = new WHTemplate();
                    iWH244.templateName = "2—4—4";
                    iWH244.isGraphicalMode = true;
                    iWH244.templateWidth = 0;
                    iWH244.templateHeight = 0;
                    iWH244.templateID = 1;
                    iWH244.wheelWidth = 0.18f;
                    iWH244.wheelHeight = 0.26f;
                    // Ten wheels give the length-10 case in MatchTemplateFromArray, which has only
                    // this layout to test.
                    iWH244.Wheels = new BelmeLor.WHPosition[10];
                    for (int i = 0; i < iWH244.Wheels.Length; i++)
                    {

                        iWH244.Wheels[i] = new BelmeLor.WHPosition();
                        iWH244.Wheels[i].Width = 0.18f;
                        iWH244.Wheels[i].Height = 0.26f;
                    }
                    // End slots use x 0.11 and 0.87 and inner slots 0.32 and 0.66 on every row.
                    // The codes run 0, 3, then the full runs 4–7 and 8–11.
                    iWH244.Wheels[0].xCen = 0.11f;
                    iWH244.Wheels[0].yCen = 0.16f;
                    iWH244.Wheels[0].type = 0;
                    iWH244.Wheels[0].position = 0;
                    iWH244.Wheels[1].xCen = 0.87f;
                    iWH244.Wheels[1].yCen = 0.16f;
                    iWH244.Wheels[1].type = 0;
                    iWH244.Wheels[1].position = 3;
                    iWH244.Wheels[2].xCen = 0.11f;
                    iWH244.Wheels[2].yCen = 0.55f;
                    iWH244.Wheels[2].type = 0;
                    iWH244.Wheels[2].position = 4;
                    iWH244.Wheels[3].xCen = 0.32f;
                    iWH244.Wheels[3].yCen = 0.55f;
                    iWH244.Wheels[3].type = 0;
                    iWH244.Wheels[3].position = 5;
                    iWH244.Wheels[4].xCen = 0.66f;
                    iWH244.Wheels[4].yCen = 0.55f;
                    iWH244.Wheels[4].type = 0;
                    iWH244.Wheels[4].position = 6;
                    iWH244.Wheels[5].xCen = 0.87f;
                    iWH244.Wheels[5].yCen = 0.55f;
                    iWH244.Wheels[5].type = 0;
                    iWH244.Wheels[5].position = 7;
                    iWH244.Wheels[6].xCen = 0.11f;
                    iWH244.Wheels[6].yCen = 0.82f;
                    iWH244.Wheels[6].type = 0;
                    iWH244.Wheels[6].position = 8;
                    iWH244.Wheels[7].xCen = 0.32f;
                    iWH244.Wheels[7].yCen = 0.82f;
                    iWH244.Wheels[7].type = 0;
                    iWH244.Wheels[7].position = 9;
                    iWH244.Wheels[8].xCen = 0.66f;
                    iWH244.Wheels[8].yCen = 0.82f;
                    iWH244.Wheels[8].type = 0;
                    iWH244.Wheels[8].position = 10;
                    iWH244.Wheels[9].xCen = 0.87f;
                    iWH244.Wheels[9].yCen = 0.82f;
                    iWH244.Wheels[9].type = 0;
                    iWH244.Wheels[9].position = 11;
                    iWH244.Wheels[0].name = "LF";
                    iWH244.Wheels[1].name = "RF";
                    iWH244.Wheels[2].name = "LMO";
                    iWH244.Wheels[3].name = "LMI";
                    iWH244.Wheels[4].name = "RMI";
                    iWH244.Wheels[5].name = "RMO";
                    iWH244.Wheels[6].name = "LRO";
                    iWH244.Wheels[7].name = "LRI";
                    iWH244.Wheels[8].name = "RRI";
                    iWH244.Wheels[9].name = "RRO";
                    // The three axle bars and three triangles below are identical to those of
                    // WH222 and WH242; only the wheel set changes.
                    iWH244.Axles = new BelmeLor.AXPosition[3];
                    for (int i = 0; i < iWH244.Axles.Length; i++)
                    {

                        iWH244.Axles[i] = new BelmeLor.AXPosition();
                    }
                    iWH244.Axles[0].X = 0.1f;
                    iWH244.Axles[0].Y = 0.15f;
                    iWH244.Axles[0].Width = 0.78f;
                    iWH244.Axles[0].Height = 0.08f;
                    iWH244.Axles[1].X = 0.1f;
                    iWH244.Axles[1].Y = 0.54f;
                    iWH244.Axles[1].Width = 0.78f;
                    iWH244.Axles[1].Height = 0.08f;
                    iWH244.Axles[2].X = 0.1f;
                    iWH244.Axles[2].Y = 0.81f;
                    iWH244.Axles[2].Width = 0.78f;
                    iWH244.Axles[2].Height = 0.08f;
                    iWH244.shapes = new BelmeLor.PLYPosition[3];
                    for (int i = 0; i < iWH244.shapes.Length; i++)
                    {

                        iWH244.shapes[i] = new BelmeLor.PLYPosition();

                        iWH244.shapes[i].clrBorder = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH244.shapes[i].clrFill = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH244.shapes[i].Pts = new BelmeLor.Pt[3];
                    }
                    iWH244.shapes[0].Pts[0] = new BelmeLor.Pt(0.47f, 0.3f);
                    iWH244.shapes[0].Pts[1] = new BelmeLor.Pt(0.53f, 0.3f);
                    iWH244.shapes[0].Pts[2] = new BelmeLor.Pt(0.5f, 0.27f);
                    iWH244.shapes[1].Pts[0] = new BelmeLor.Pt(0.47f, 0.4f);
                    iWH244.shapes[1].Pts[1] = new BelmeLor.Pt(0.53f, 0.4f);
                    iWH244.shapes[1].Pts[2] = new BelmeLor.Pt(0.5f, 0.37f);
                    iWH244.shapes[2].Pts[0] = new BelmeLor.Pt(0.47f, 0.69f);
                    iWH244.shapes[2].Pts[1] = new BelmeLor.Pt(0.53f, 0.69f);
                    iWH244.shapes[2].Pts[2] = new BelmeLor.Pt(0.5f, 0.66f);

                }
                return iWH244;
            }
        }

        /// <summary>
        /// Six wheels: two at each end of the front axle and single wheels on the rear, the reverse
        /// of WH24.
        /// </summary>
        public static BelmeLor.WHTemplate WH42
        {
            get
            {
                if (iWH42 == null)
                {
                    iWH42 = new WHTemplate();
                    // The array is sized before the name and size fields are set, which is the
                    // opposite order from the layouts above; the order does not matter because the
                    // fill loop runs after both.
                    iWH42.Wheels = new BelmeLor.WHPosition[6];
                    iWH42.templateName = "4—2";
                    iWH42.isGraphicalMode = true;
                    iWH42.templateWidth = 0;
                    iWH42.templateHeight = 0;
                    iWH42.templateID = 1;
                    iWH42.wheelWidth = 0.19f;
                    iWH42.wheelHeight = 0.28f;
                    for (int i = 0; i < iWH42.Wheels.Length; i++)
                    {
                        
                        iWH42.Wheels[i] = new BelmeLor.WHPosition();
                        iWH42.Wheels[i].Width = 0.19f;
                        iWH42.Wheels[i].Height = 0.28f;
                    }
                    // The front row fills all four slots (codes 0–3) and the rear row uses only 4
                    // and 7. This gives the sequence 0, 1, 2, 3, 4, 7 that MatchTemplateFromArray
                    // checks for WH42.
                    iWH42.Wheels[0].xCen = 0.12f;
                    iWH42.Wheels[0].yCen = 0.24f;
                    iWH42.Wheels[0].type = 0;
                    iWH42.Wheels[0].position = 0;
                    iWH42.Wheels[1].xCen = 0.33f;
                    iWH42.Wheels[1].yCen = 0.24f;
                    iWH42.Wheels[1].type = 0;
                    iWH42.Wheels[1].position = 1;
                    iWH42.Wheels[2].xCen = 0.65f;
                    iWH42.Wheels[2].yCen = 0.24f;
                    iWH42.Wheels[2].type = 0;
                    iWH42.Wheels[2].position = 2;
                    iWH42.Wheels[3].xCen = 0.86f;
                    iWH42.Wheels[3].yCen = 0.24f;
                    iWH42.Wheels[3].type = 0;
                    iWH42.Wheels[3].position = 3;

                    iWH42.Wheels[4].xCen = 0.12f;
                    iWH42.Wheels[4].yCen = 0.74f;
                    iWH42.Wheels[4].type = 0;
                    iWH42.Wheels[4].position = 4;
                    iWH42.Wheels[5].xCen = 0.86f;
                    iWH42.Wheels[5].yCen = 0.74f;
                    iWH42.Wheels[5].type = 0;
                    iWH42.Wheels[5].position = 7;
                    iWH42.Wheels[0].name = "LFO";
                    iWH42.Wheels[1].name = "LFI";
                    iWH42.Wheels[2].name = "RFI";
                    iWH42.Wheels[3].name = "RFO";
                    iWH42.Wheels[4].name = "LR";
                    iWH42.Wheels[5].name = "RR";
                    // Two bars, one per wheel row.
                    iWH42.Axles = new BelmeLor.AXPosition[2];
                    for (int i = 0; i < iWH42.Axles.Length; i++)
                    {

                        iWH42.Axles[i] = new BelmeLor.AXPosition();
                    }
                    // Axle Y values here are 0.22 and 0.74, rather than the 0.23 and 0.73 used by
                    // WH22 and WH24.
                    iWH42.Axles[0].X = 0.1f;
                    iWH42.Axles[0].Y = 0.22f;
                    iWH42.Axles[0].Width = 0.78f;
                    iWH42.Axles[0].Height = 0.08f;
                    iWH42.Axles[1].X = 0.1f;
                    iWH42.Axles[1].Y = 0.74f;
                    iWH42.Axles[1].Width = 0.78f;
                    iWH42.Axles[1].Height = 0.08f;
                    // Three triangles, set up as in the other layouts.
                    iWH42.shapes = new BelmeLor.PLYPosition[3];
                    for (int i = 0; i < iWH42.shapes.Length; i++)
                    {

                        iWH42.shapes[i] = new BelmeLor.PLYPosition();

                        iWH42.shapes[i].clrBorder = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH42.shapes[i].clrFill = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH42.shapes[i].Pts = new BelmeLor.Pt[3];
                    }
                    // Triangles sit at base y 0.4, 0.5 and 0.6, centred lower and closer together
                    // than in WH22.
                    iWH42.shapes[0].Pts[0] = new BelmeLor.Pt(0.47f, 0.4f);
                    iWH42.shapes[0].Pts[1] = new BelmeLor.Pt(0.53f, 0.4f);
                    iWH42.shapes[0].Pts[2] = new BelmeLor.Pt(0.5f, 0.36f);
                    iWH42.shapes[1].Pts[0] = new BelmeLor.Pt(0.47f, 0.5f);
                    iWH42.shapes[1].Pts[1] = new BelmeLor.Pt(0.53f, 0.5f);
                    iWH42.shapes[1].Pts[2] = new BelmeLor.Pt(0.5f, 0.46f);
                    iWH42.shapes[2].Pts[0] = new BelmeLor.Pt(0.47f, 0.6f);
                    iWH42.shapes[2].Pts[1] = new BelmeLor.Pt(0.53f, 0.6f);
                    iWH42.shapes[2].Pts[2] = new BelmeLor.Pt(0.5f, 0.56f);
                }
                return iWH42;
            }
        }
        /// <summary>
        /// Eight wheels on two axles, two at each end of both axles, using codes 0–7 in order.
        /// </summary>
        public static BelmeLor.WHTemplate WH44
        {
            get
            {
                if (iWH44 == null)
                {
                    iWH44 = new WHTemplate();
                    // Eight wheels give the same length as WH242, so MatchTemplateFromArray
                    // separates the two only by their codes.
                    iWH44.Wheels = new BelmeLor.WHPosition[8];
                    iWH44.templateName = "4—4";
                    iWH44.isGraphicalMode = true;
                    iWH44.templateWidth = 0;
                    iWH44.templateHeight = 0;
                    iWH44.templateID = 1;
                    iWH44.wheelWidth = 0.19f;
                    iWH44.wheelHeight = 0.28f;
                    for (int i = 0; i < iWH44.Wheels.Length; i++)
                    {

                        iWH44.Wheels[i] = new BelmeLor.WHPosition();
                        iWH44.Wheels[i].Width = 0.19f;
                        iWH44.Wheels[i].Height = 0.28f;
                    }
                    // x positions 0.12, 0.33, 0.65 and 0.86 repeat on both rows. The ordered
                    // sequence 0 to 7 selects this layout in MatchTemplateFromArray.
                    iWH44.Wheels[0].xCen = 0.12f;
                    iWH44.Wheels[0].yCen = 0.24f;
                    iWH44.Wheels[0].type = 0;
                    iWH44.Wheels[0].position = 0;
                    iWH44.Wheels[1].xCen = 0.33f;
                    iWH44.Wheels[1].yCen = 0.24f;
                    iWH44.Wheels[1].type = 0;
                    iWH44.Wheels[1].position = 1;
                    iWH44.Wheels[2].xCen = 0.65f;
                    iWH44.Wheels[2].yCen = 0.24f;
                    iWH44.Wheels[2].type = 0;
                    iWH44.Wheels[2].position = 2;
                    iWH44.Wheels[3].xCen = 0.86f;
                    iWH44.Wheels[3].yCen = 0.24f;
                    iWH44.Wheels[3].type = 0;
                    iWH44.Wheels[3].position = 3;

                    iWH44.Wheels[4].xCen = 0.12f;
                    iWH44.Wheels[4].yCen = 0.74f;
                    iWH44.Wheels[4].type = 0;
                    iWH44.Wheels[4].position = 4;
                    iWH44.Wheels[5].xCen = 0.33f;
                    iWH44.Wheels[5].yCen = 0.74f;
                    iWH44.Wheels[5].type = 0;
                    iWH44.Wheels[5].position = 5;
                    iWH44.Wheels[6].xCen = 0.65f;
                    iWH44.Wheels[6].yCen = 0.74f;
                    iWH44.Wheels[6].type = 0;
                    iWH44.Wheels[6].position = 6;
                    iWH44.Wheels[7].xCen = 0.86f;
                    iWH44.Wheels[7].yCen = 0.74f;
                    iWH44.Wheels[7].type = 0;
                    iWH44.Wheels[7].position = 7;
                    iWH44.Wheels[0].name = "LFO";
                    iWH44.Wheels[1].name = "LFI";
                    iWH44.Wheels[2].name = "RFI";
                    iWH44.Wheels[3].name = "RFO";
                    iWH44.Wheels[4].name = "LRO";
                    iWH44.Wheels[5].name = "LRI";
                    iWH44.Wheels[6].name = "RRI";
                    iWH44.Wheels[7].name = "RRO";
                    // Axle bars and triangles below are the same as in WH42.
                    iWH44.Axles = new BelmeLor.AXPosition[2];
                    for (int i = 0; i < iWH44.Axles.Length; i++)
                    {

                        iWH44.Axles[i] = new BelmeLor.AXPosition();
                    }
                    iWH44.Axles[0].X = 0.1f;
                    iWH44.Axles[0].Y = 0.22f;
                    iWH44.Axles[0].Width = 0.78f;
                    iWH44.Axles[0].Height = 0.08f;
                    iWH44.Axles[1].X = 0.1f;
                    iWH44.Axles[1].Y = 0.74f;
                    iWH44.Axles[1].Width = 0.78f;
                    iWH44.Axles[1].Height = 0.08f;
                    iWH44.shapes = new BelmeLor.PLYPosition[3];
                    for (int i = 0; i < iWH44.shapes.Length; i++)
                    {

                        iWH44.shapes[i] = new BelmeLor.PLYPosition();

                        iWH44.shapes[i].clrBorder = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH44.shapes[i].clrFill = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH44.shapes[i].Pts = new BelmeLor.Pt[3];
                    }
                    iWH44.shapes[0].Pts[0] = new BelmeLor.Pt(0.47f, 0.4f);
                    iWH44.shapes[0].Pts[1] = new BelmeLor.Pt(0.53f, 0.4f);
                    iWH44.shapes[0].Pts[2] = new BelmeLor.Pt(0.5f, 0.36f);
                    iWH44.shapes[1].Pts[0] = new BelmeLor.Pt(0.47f, 0.5f);
                    iWH44.shapes[1].Pts[1] = new BelmeLor.Pt(0.53f, 0.5f);
                    iWH44.shapes[1].Pts[2] = new BelmeLor.Pt(0.5f, 0.46f);
                    iWH44.shapes[2].Pts[0] = new BelmeLor.Pt(0.47f, 0.6f);
                    iWH44.shapes[2].Pts[1] = new BelmeLor.Pt(0.53f, 0.6f);
                    iWH44.shapes[2].Pts[2] = new BelmeLor.Pt(0.5f, 0.56f);
                }
                return iWH44;
            }
        }
        /// <summary>
        /// Twelve wheels on three axles, two at each end of every axle. It is the only built-in
        /// layout that uses every code from 0 to 11.
        /// </summary>
        public static BelmeLor.WHTemplate WH444
        {
            get
            {
                if (iWH444 == null)
                {
                    iWH444 = new WHTemplate();
                    // Twelve entries, one for every slot of the three four-slot rows.
                    iWH444.Wheels = new BelmeLor.WHPosition[12];
                    iWH444.templateName = "4—4—4";
                    iWH444.isGraphicalMode = true;
                    iWH444.templateWidth = 0;
                    iWH444.templateHeight = 0;
                    iWH444.templateID = 1;
                    iWH444.wheelWidth = 0.18f;
                    iWH444.wheelHeight = 0.26f;
                    for (int i = 0; i < iWH444.Wheels.Length; i++)
                    {

                        iWH444.Wheels[i] = new BelmeLor.WHPosition();
                        iWH444.Wheels[i].Width = 0.18f;
                        iWH444.Wheels[i].Height = 0.26f;
                    }
                    // Each row repeats x 0.11, 0.32, 0.66 and 0.87, at yCen 0.16, 0.55 and 0.82.
                    // Codes rise by one per wheel, so the array index equals the code.
                    iWH444.Wheels[0].xCen = 0.11f;
                    iWH444.Wheels[0].yCen = 0.16f;
                    iWH444.Wheels[0].type = 0;
                    iWH444.Wheels[0].position = 0;
                    iWH444.Wheels[1].xCen = 0.32f;
                    iWH444.Wheels[1].yCen = 0.16f;
                    iWH444.Wheels[1].type = 0;
                    iWH444.Wheels[1].position = 1;
                    iWH444.Wheels[2].xCen = 0.66f;
                    iWH444.Wheels[2].yCen = 0.16f;
                    iWH444.Wheels[2].type = 0;
                    iWH444.Wheels[2].position = 2;
                    iWH444.Wheels[3].xCen = 0.87f;
                    iWH444.Wheels[3].yCen = 0.16f;
                    iWH444.Wheels[3].type = 0;
                    iWH444.Wheels[3].position = 3;

                    iWH444.Wheels[4].xCen = 0.11f;
                    iWH444.Wheels[4].yCen = 0.55f;
                    iWH444.Wheels[4].type = 0;
                    iWH444.Wheels[4].position = 4;
                    iWH444.Wheels[5].xCen = 0.32f;
                    iWH444.Wheels[5].yCen = 0.55f;
                    iWH444.Wheels[5].type = 0;
                    iWH444.Wheels[5].position = 5;
                    iWH444.Wheels[6].xCen = 0.66f;
                    iWH444.Wheels[6].yCen = 0.55f;
                    iWH444.Wheels[6].type = 0;
                    iWH444.Wheels[6].position = 6;
                    iWH444.Wheels[7].xCen = 0.87f;
                    iWH444.Wheels[7].yCen = 0.55f;
                    iWH444.Wheels[7].type = 0;
                    iWH444.Wheels[7].position = 7;

                    iWH444.Wheels[8].xCen = 0.11f;
                    iWH444.Wheels[8].yCen = 0.82f;
                    iWH444.Wheels[8].type = 0;
                    iWH444.Wheels[8].position = 8;
                    iWH444.Wheels[9].xCen = 0.32f;
                    iWH444.Wheels[9].yCen = 0.82f;
                    iWH444.Wheels[9].type = 0;
                    iWH444.Wheels[9].position = 9;
                    iWH444.Wheels[10].xCen = 0.66f;
                    iWH444.Wheels[10].yCen = 0.82f;
                    iWH444.Wheels[10].type = 0;
                    iWH444.Wheels[10].position = 10;
                    iWH444.Wheels[11].xCen = 0.87f;
                    iWH444.Wheels[11].yCen = 0.82f;
                    iWH444.Wheels[11].type = 0;
                    iWH444.Wheels[11].position = 11;
                    iWH444.Wheels[0].name = "LFO";
                    iWH444.Wheels[1].name = "LFI";
                    iWH444.Wheels[2].name = "RFI";
                    iWH444.Wheels[3].name = "RFO";

                    iWH444.Wheels[4].name = "LMO";
                    iWH444.Wheels[5].name = "LMI";
                    iWH444.Wheels[6].name = "RMI";
                    iWH444.Wheels[7].name = "RMO";
                    iWH444.Wheels[8].name = "LRO";
                    iWH444.Wheels[9].name = "LRI";
                    iWH444.Wheels[10].name = "RRI";
                    iWH444.Wheels[11].name = "RRO";
                    // Three bars, one per row, matching the other three-axle layouts.
                    iWH444.Axles = new BelmeLor.AXPosition[3];
                    for (int i = 0; i < iWH444.Axles.Length; i++)
                    {

                        iWH444.Axles[i] = new BelmeLor.AXPosition();
                    }
                    iWH444.Axles[0].X = 0.1f;
                    iWH444.Axles[0].Y = 0.15f;
                    iWH444.Axles[0].Width = 0.78f;
                    iWH444.Axles[0].Height = 0.08f;
                    iWH444.Axles[1].X = 0.1f;
                    iWH444.Axles[1].Y = 0.54f;
                    iWH444.Axles[1].Width = 0.78f;
                    iWH444.Axles[1].Height = 0.08f;
                    iWH444.Axles[2].X = 0.1f;
                    iWH444.Axles[2].Y = 0.81f;
                    iWH444.Axles[2].Width = 0.78f;
                    iWH444.Axles[2].Height = 0.08f;
                    iWH444.shapes = new BelmeLor.PLYPosition[3];
                    for (int i = 0; i < iWH444.shapes.Length; i++)
                    {

                        iWH444.shapes[i] = new BelmeLor.PLYPosition();

                        iWH444.shapes[i].clrBorder = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH444.shapes[i].clrFill = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH444.shapes[i].Pts = new BelmeLor.Pt[3];
                    }
                    iWH444.shapes[0].Pts[0] = new BelmeLor.Pt(0.47f, 0.3f);
                    iWH444.shapes[0].Pts[1] = new BelmeLor.Pt(0.53f, 0.3f);
                    iWH444.shapes[0].Pts[2] = new BelmeLor.Pt(0.5f, 0.27f);
                    iWH444.shapes[1].Pts[0] = new BelmeLor.Pt(0.47f, 0.4f);
                    iWH444.shapes[1].Pts[1] = new BelmeLor.Pt(0.53f, 0.4f);
                    iWH444.shapes[1].Pts[2] = new BelmeLor.Pt(0.5f, 0.37f);
                    iWH444.shapes[2].Pts[0] = new BelmeLor.Pt(0.47f, 0.69f);
                    iWH444.shapes[2].Pts[1] = new BelmeLor.Pt(0.53f, 0.69f);
                    iWH444.shapes[2].Pts[2] = new BelmeLor.Pt(0.5f, 0.66f);
                }
                return iWH444;
            }
        }
        /// <summary>
        /// Eight wheels on three axles: single wheels at front and rear and two at each end in the
        /// middle. Codes 0, 3, 4–7, 8, 11 distinguish it from WH44, which also has eight wheels.
        /// </summary>
        public static BelmeLor.WHTemplate WH242
        {
            get
            {

                if (iWH242 == null)
                {

                    iWH242 = new WHTemplate();
                    iWH242.templateName = "2—4—2";
                    iWH242.isGraphicalMode = true;
                    iWH242.templateWidth = 0;
                    iWH242.templateHeight = 0;
                    iWH242.templateID = 1;
                    iWH242.wheelWidth = 0.18f;
                    iWH242.wheelHeight = 0.26f;
                    // Eight wheels give the same length as WH44, so the code sequence decides
                    // between the two layouts.
                    iWH242.Wheels = new BelmeLor.WHPosition[8];
                    for (int i = 0; i < iWH242.Wheels.Length; i++)
                    {

                        iWH242.Wheels[i] = new BelmeLor.WHPosition();
                        iWH242.Wheels[i].Width = 0.18f;
                        iWH242.Wheels[i].Height = 0.26f;
                    }
                    // The front row uses only the end slots 0 and 3, at x 0.11 and 0.87, the same
                    // columns as the end wheels of the fuller middle row.
                    iWH242.Wheels[0].xCen = 0.11f;
                    iWH242.Wheels[0].yCen = 0.16f;
                    iWH242.Wheels[0].type = 0;
                    iWH242.Wheels[0].position = 0;
                    iWH242.Wheels[1].xCen = 0.87f;
                    iWH242.Wheels[1].yCen = 0.16f;
                    iWH242.Wheels[1].type = 0;
                    iWH242.Wheels[1].position = 3;

                    iWH242.Wheels[2].xCen = 0.11f;
                    iWH242.Wheels[2].yCen = 0.55f;
                    iWH242.Wheels[2].type = 0;
                    iWH242.Wheels[2].position = 4;
                    iWH242.Wheels[3].xCen = 0.32f;
                    iWH242.Wheels[3].yCen = 0.55f;
                    iWH242.Wheels[3].type = 0;
                    iWH242.Wheels[3].position = 5;
                    iWH242.Wheels[4].xCen = 0.66f;
                    iWH242.Wheels[4].yCen = 0.55f;
                    iWH242.Wheels[4].type = 0;
                    iWH242.Wheels[4].position = 6;
                    iWH242.Wheels[5].xCen = 0.87f;
                    iWH242.Wheels[5].yCen = 0.55f;
                    iWH242.Wheels[5].type = 0;
                    iWH242.Wheels[5].position = 7;

                    // The rear row again uses only the end slots, 8 and 11.
                    iWH242.Wheels[6].xCen = 0.11f;
                    iWH242.Wheels[6].yCen = 0.82f;
                    iWH242.Wheels[6].type = 0;
                    iWH242.Wheels[6].position = 8;
                    iWH242.Wheels[7].xCen = 0.87f;
                    iWH242.Wheels[7].yCen = 0.82f;
                    iWH242.Wheels[7].type = 0;
                    iWH242.Wheels[7].position = 11;
                    iWH242.Wheels[0].name = "LF";
                    iWH242.Wheels[1].name = "RF";

                    iWH242.Wheels[2].name = "LMO";
                    iWH242.Wheels[3].name = "LMI";
                    iWH242.Wheels[4].name = "RMI";
                    iWH242.Wheels[5].name = "RMO";

                    iWH242.Wheels[6].name = "LRO";
                    iWH242.Wheels[7].name = "RRO";
                    // Three bars, one per row.
                    iWH242.Axles = new BelmeLor.AXPosition[3];
                    for (int i = 0; i < iWH242.Axles.Length; i++)
                    {

                        iWH242.Axles[i] = new BelmeLor.AXPosition();
                    }
                    iWH242.Axles[0].X = 0.1f;
                    iWH242.Axles[0].Y = 0.15f;
                    iWH242.Axles[0].Width = 0.78f;
                    iWH242.Axles[0].Height = 0.08f;
                    iWH242.Axles[1].X = 0.1f;
                    iWH242.Axles[1].Y = 0.54f;
                    iWH242.Axles[1].Width = 0.78f;
                    iWH242.Axles[1].Height = 0.08f;
                    iWH242.Axles[2].X = 0.1f;
                    iWH242.Axles[2].Y = 0.81f;
                    iWH242.Axles[2].Width = 0.78f;
                    iWH242.Axles[2].Height = 0.08f;

                    // Triangles match those of WH222 and WH244.
                    iWH242.shapes = new BelmeLor.PLYPosition[3];
                    for (int i = 0; i < iWH242.shapes.Length; i++)
                    {

                        iWH242.shapes[i] = new BelmeLor.PLYPosition();

                        iWH242.shapes[i].clrBorder = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH242.shapes[i].clrFill = System.Drawing.Color.FromArgb(0x969696).ToArgb();
                        iWH242.shapes[i].Pts = new BelmeLor.Pt[3];
                    }
                    iWH242.shapes[0].Pts[0] = new BelmeLor.Pt(0.47f, 0.3f);
                    iWH242.shapes[0].Pts[1] = new BelmeLor.Pt(0.53f, 0.3f);
                    iWH242.shapes[0].Pts[2] = new BelmeLor.Pt(0.5f, 0.27f);
                    iWH242.shapes[1].Pts[0] = new BelmeLor.Pt(0.47f, 0.4f);
                    iWH242.shapes[1].Pts[1] = new BelmeLor.Pt(0.53f, 0.4f);
                    iWH242.shapes[1].Pts[2] = new BelmeLor.Pt(0.5f, 0.37f);
                    iWH242.shapes[2].Pts[0] = new BelmeLor.Pt(0.47f, 0.69f);
                    iWH242.shapes[2].Pts[1] = new BelmeLor.Pt(0.53f, 0.69f);
                    iWH242.shapes[2].Pts[2] = new BelmeLor.Pt(0.5f, 0.66f);
                }
                return iWH242;
            }
        }
        /// <summary>
        /// Holds the templates read from *.tstmp files. The initializer gives a non-null list, and
        /// loadAllCustomTemplates replaces it with a new one during construction.
        /// </summary>
        public List<WHTemplate> customTemplates = new List<WHTemplate>();

        #region public properties
        /// <summary>
        /// Reading this before Init creates the singleton with an empty path. The directory listing
        /// then throws, the exception is caught, and the custom list ends up empty.
        /// </summary>
        public static WheelTemplates Instance
        {
            get
            {
                if (iInstance == null)
                {
                    
                    Init(string.Empty);
                }
                return iInstance;
            }
        }

        /// <summary>
        /// Stores the path in thePath and builds a new singleton that reloads custom templates from
        /// that folder. Each call replaces the previous instance, so templates from an earlier
        /// folder are no longer searched by MatchTemplateFromArray.
        /// </summary>
        public static void Init(string path)
        {
            thePath = path;
            iInstance = new WheelTemplates(path);
            
        }



        #endregion
        /// <summary>
        /// The constructor reads the folder straight away, so every construction rereads the files
        /// on disk.
        /// </summary>
        public WheelTemplates(string path)
        {
            loadAllCustomTemplates(path);
        }

        /// <summary>
        /// Replaces customTemplates with templates parsed from every *.tstmp file directly inside
        /// filePath; subfolders are not searched. A missing or invalid folder leaves the list
        /// empty. A file that fails to read or parse is skipped, and later files are still
        /// processed.
        /// </summary>
        public void loadAllCustomTemplates(string filePath)
        {
            // The list is reset first, so a reload never mixes old and new templates, even when
            // the listing then fails.
            customTemplates = new List<WHTemplate>();
            try
            {
                // Any exception from the listing, such as an empty path or a missing folder, is
                // caught by the outer handler and ends the load with the list empty.
                string[] customTemplateFilenames = System.IO.Directory.GetFiles(filePath, "*.tstmp");

                for (int i = 0; i < customTemplateFilenames.Length; i++)
                {
                    // The per-file try block keeps one bad file from stopping the rest of the
                    // loop.
                    try
                    {

                        string contents = "";
                        FileStream s;
                        byte[] bBuffer;


                        // Reads the whole file into one buffer sized from the stream length; files
                        // longer than int.MaxValue bytes cannot fit the cast below.
                        s = System.IO.File.OpenRead(customTemplateFilenames[i]);
                        bBuffer = new byte[s.Length];
                        s.Read(bBuffer, 0, (int)s.Length);
                        s.Close();
                        int b;
                        // Each byte becomes one char with the same numeric value, so no text
                        // encoding is applied. A multi-byte character reaches FromXML as several
                        // chars.
                        for (b = 0; b < bBuffer.Length; b++)
                        {
                            contents += (char)bBuffer[b];
                        }
                        // XMLWheelTemplate.FromXML turns the text into a template; any exception
                        // it throws goes to the per-file catch, and nothing is added for that
                        // file.
                        WHTemplate newTemplate = XMLWheelTemplate.FromXML(contents);
                        // The template is added before the size fix-up below. The list holds the
                        // same object, so the fix-up still changes the stored template. If the
                        // fix-up throws, the template stays in the list with only the wheels
                        // before the failure adjusted.
                        customTemplates.Add(newTemplate);

                        // When wheels are not individually sized, every wheel takes the
                        // template-wide wheelWidth and wheelHeight. It is also renamed P1, P2 and
                        // so on by array index, replacing any name FromXML set.
                        if (!newTemplate.IndividuallySizedWheels)
                        {
                            for (int w = 0; w < newTemplate.Wheels.Length; w++)
                            {
                                
                                newTemplate.Wheels[w].Width = newTemplate.wheelWidth;
                                newTemplate.Wheels[w].Height = newTemplate.wheelHeight;
                                newTemplate.Wheels[w].name = "P" + (w + 1).ToString();
                            }
                        }
                        
                    }
                    catch (System.Exception)
                    {
                    }
                    
                }


            }
            catch (System.Exception)
            {
            }
        }

        #region Template IDs

        // Template IDs are used to track the template format that configs and dictionaries should be using when compiling dropdown lists
        // and laying out on-screen components

        // TemplateID ID 0 = Numeric template
        // Template ID 1 = Standard Graphical Template
        // Template ID 2 = Other Graphical Templates

        #endregion

        #region Template matching from int or byte arrays

        public static WHTemplate MatchTemplateFromArray(byte[] tIndex, int count, int templateType)
        {
            // Returns null when the array is missing or shorter than count. Otherwise only the
            // first count bytes are used, so trailing entries are ignored.
            if (tIndex == null || tIndex.Length < count)
            {
                return null;
            }


            // Each byte is widened to an int code from 0 to 255 so the int-array matcher can
            // handle it.
            int[] newIndex = new int[count];
            for (int i = 0; i < newIndex.Length; i++)
            {
                newIndex[i] = tIndex[i];
            }

            return MatchTemplateFromArray(newIndex, templateType);
        }

        /// <summary>
        /// Trims the same way as the byte overload: null, or an array shorter than count, returns
        /// null, and entries past count are dropped before matching.
        /// </summary>
        public static WHTemplate MatchTemplateFromArray(int[] tIndex, int count, int templateType)
        {
            if (tIndex == null || tIndex.Length < count)
            {
                return null;
            }


            int[] newIndex = new int[count];
            for (int i = 0; i < newIndex.Length; i++)
            {
                newIndex[i] = tIndex[i];
            }

            return MatchTemplateFromArray(newIndex, templateType);
        }

        /// <summary>
        /// Copies the Value of each element into a plain int array of the same length and passes it
        /// to the main matcher; there is no count argument, so the whole array is used.
        /// </summary>
        public static WHTemplate MatchTemplateFromArray(INT[] tIndex, int templateType)
        {
            if (tIndex == null)
            {
                return null;
            }


            int[] newIndex = new int[tIndex.Length];
            for (int i = 0; i < newIndex.Length; i++)
            {
                newIndex[i] = tIndex[i].Value;
            }
            return MatchTemplateFromArray(newIndex, templateType);
        }

        /// <summary>
        /// Main matcher, where templateType chooses the search. Types above 1 try the custom
        /// templates first, and type 1 compares against the eight built-in code sequences. Any
        /// other type, and any custom type that finds nothing, falls back to a generated numeric
        /// grid. A type-1 request with an unknown sequence returns WH24.
        /// </summary>
        public static WHTemplate MatchTemplateFromArray(int[] tIndex, int templateType)
        {
            if (tIndex == null)
            {
                return null;
            }

            // Returns the first custom template whose templateID equals templateType and whose
            // wheel count equals the array length; the codes themselves are not compared. Reading
            // Instance here creates the singleton with an empty path if Init has not run.
            if (templateType > 1)
            {
                foreach (WHTemplate t in BelmeLor.WheelTemplates.Instance.customTemplates)
                {
                    if (t.templateID == templateType)
                    {
                        if (t.Wheels.Length == tIndex.Length)
                        {
                            return t;
                        }
                    }
                }
            }

            // Compares the codes exactly and in order against each built-in layout, grouped by
            // length. Example: {0, 3, 4, 7, 8, 11} fails the WH24 test at index 3 and the WH42
            // test at index 1, then matches WH222.
            if (templateType == 1)
            {

                // Lengths other than 4, 6, 8, 10 and 12 match nothing here and fall through to the
                // final WH24 return.
                if (tIndex.Length == 4)
                {
                    if ((tIndex[0] == 0) && (tIndex[1] == 3) && (tIndex[2] == 4) && (tIndex[3] == 7))
                    {
                        return BelmeLor.WheelTemplates.WH22;
                    }
                }
                if (tIndex.Length == 6)
                {
                    if ((tIndex[0] == 0) && (tIndex[1] == 3) && (tIndex[2] == 4) && (tIndex[3] == 5) && (tIndex[4] == 6) && (tIndex[5] == 7))
                    {
                        return BelmeLor.WheelTemplates.WH24;
                    }
                    if ((tIndex[0] == 0) && (tIndex[1] == 1) && (tIndex[2] == 2) && (tIndex[3] == 3) && (tIndex[4] == 4) && (tIndex[5] == 7))
                    {
                        return BelmeLor.WheelTemplates.WH42;
                    }
                    if ((tIndex[0] == 0) && (tIndex[1] == 3) && (tIndex[2] == 4) && (tIndex[3] == 7) && (tIndex[4] == 8) && (tIndex[5] == 11))
                    {
                        return BelmeLor.WheelTemplates.WH222;
                    }
                }
                if (tIndex.Length == 8)
                {
                    if ((tIndex[0] == 0) && (tIndex[1] == 1) && (tIndex[2] == 2) && (tIndex[3] == 3) && (tIndex[4] == 4) && (tIndex[5] == 5) && (tIndex[6] == 6) && (tIndex[7] == 7))
                    {
                        return BelmeLor.WheelTemplates.WH44;
                    }
                    if ((tIndex[0] == 0) && (tIndex[1] == 3) && (tIndex[2] == 4) && (tIndex[3] == 5) && (tIndex[4] == 6) && (tIndex[5] == 7)&& (tIndex[6] == 8) && (tIndex[7] == 11) )
                    {
                        return BelmeLor.WheelTemplates.WH242;
                    }
                }
                if (tIndex.Length == 10)
                {
                    if ((tIndex[0] == 0) && (tIndex[1] == 3) && (tIndex[2] == 4) && (tIndex[3] == 5) && (tIndex[4] == 6) && (tIndex[5] == 7) && (tIndex[6] == 8) && (tIndex[7] == 9) && (tIndex[8] == 10) && (tIndex[9] == 11))
                    {
                        return BelmeLor.WheelTemplates.WH244;
                    }
                }
                if (tIndex.Length == 12)
                {
                    if ((tIndex[0] == 0) && (tIndex[1] == 1) && (tIndex[2] == 2) && (tIndex[3] == 3) && (tIndex[4] == 4) && (tIndex[5] == 5) && (tIndex[6] == 6) && (tIndex[7] == 7) && (tIndex[8] == 8) && (tIndex[9] == 9) && (tIndex[10] == 10) && (tIndex[11] == 11))
                    {
                        return BelmeLor.WheelTemplates.WH444;
                    }
                }

            }

            // Grid fallback, reached for type 0, negative types and unmatched custom types. The
            // width is the number of leading codes below 8, which is the first row's length under
            // GetNumericTemplate's row stride of 8. A length of exactly 5 is forced to width 5.
            // Example: {0, 1, 2, 8, 9, 10, 16} gives width 3.
            if (templateType != 1)
            {
                int wide = 0;
                int high = 0;

                if (tIndex.Length == 5)
                {
                    wide = 5;
                }
                else
                {
                    // Stops at the first code of 8 or more, so codes later in the array never
                    // affect the width.
                    for (int i = 0; (i < tIndex.Length) && (tIndex[i] < 8); i++)
                    {
                        wide++;
                    }
                }
                // A width of zero occurs for an empty array or a first code of 8 or more. Using 8
                // avoids division by zero below. An empty array therefore yields an 8-by-0 grid
                // with no wheels and no axles.
                if (wide == 0)
                {
                    wide = 8;
                }
                // Integer division rounds down. Example: 7 codes at width 3 give 2 rows before the
                // correction below.
                high = tIndex.Length / wide;


                // Adds a row for a partly filled last row, so 7 codes at width 3 give 3 rows.
                if ((high * wide) < tIndex.Length)
                    high++;
                // Passes the actual code count, so the generated template has exactly that many
                // wheels and no axles.
                return GetNumericTemplate(wide, high, true, tIndex.Length);
            }


            // Reached only for type 1 when no built-in sequence matched, because every other type
            // returns earlier.
            return BelmeLor.WheelTemplates.WH24;
        }
        /// <summary>
        /// Instance wrapper for the main matcher. It copies the first tLength bytes without the
        /// null and length checks the static overloads make, so a null or short array throws
        /// instead of returning null. The byte type is widened to int, which limits it to types 0
        /// to 255.
        /// </summary>
        public WHTemplate MatchV10WHTemplate(byte[] tPosIndex, int tLength, byte ttype)
        {

            int[] newIndex = new int[tLength];
            for (int i = 0; i < tLength; i++)
            {
                newIndex[i] = tPosIndex[i];
            }

            return MatchTemplateFromArray(newIndex, ttype);
        }
        #endregion

        #region Template matching and creation using generics
        /// <summary>
        /// Shorthand with wheels set to 0, which requests a full whWide by whHeight grid with one
        /// axle per row.
        /// </summary>
        public static WHTemplate GetNumericTemplate(int whWide, int whHeight, bool doBoxDrawing)
        {
            return GetNumericTemplate(whWide, whHeight, doBoxDrawing, 0);
        }
        /// <summary>
        /// Builds a grid layout with wheel centres spaced evenly in both directions. With wheels 0
        /// it fills every cell and adds axles. With a positive count it allocates exactly that many
        /// wheels, fills them row by row and adds no axles.
        /// </summary>
        public static WHTemplate GetNumericTemplate(int whWide, int whHeight, bool doBoxDrawing, int wheels)
        {
            // Column and row centres are computed once and shared by the axles and the wheels.
            float[] xCoords = new float[whWide];
            float[] yCoords = new float[whHeight];

            // Centres split the unit width into whWide + 1 equal gaps; for whWide 3 they fall at
            // 0.25, 0.5 and 0.75.
            for (int i = 0; i < whWide; i++)
            {
                xCoords[i] = (float)(i + 1) / (whWide + 1);
            }
            // Rows follow the same rule; for whHeight 2 they fall at about 0.333 and 0.667.
            for (int i = 0; i < whHeight; i++)
            {
                yCoords[i] = (float)(i + 1) / (whHeight + 1);
            }





            WHTemplate retVal = new WHTemplate();
            // Marks the template as numeric (ID 0, not graphical), so Matches never treats it as
            // equal to a built-in layout, and CompareTo sorts it after them.
            retVal.isGraphicalMode = false;
            retVal.templateWidth = whWide;
            retVal.templateHeight = whHeight;
            retVal.templateName = "Numeric_" + whWide.ToString() + " x " + whHeight.ToString();
            retVal.templateID = 0;
            // Wheel size is four fifths of one column, reduced by 0.03 for each column below 5.
            // For whWide 3: 4 / 15 ≈ 0.267 minus 0.06 ≈ 0.207. From 5 columns up it is simply 0.8
            // / whWide, for example 0.1 for 8 columns.
            retVal.wheelWidth = 4.0f / (5f * whWide) - ((whWide < 5f) ? ((5 - whWide) * 0.03f) : 0);
            retVal.wheelHeight = 4.0f / (5f * whHeight) - ((whHeight < 5f) ? ((5 - whHeight) * 0.03f) : 0);

            // wheels 0 means a full grid, so an axle is made for every row before the count is
            // set.
            if (wheels == 0)
            {
                retVal.Axles = new AXPosition[retVal.templateHeight];
                for (int i = 0; i < retVal.Axles.Length; i++)
                {
                    retVal.Axles[i] = new AXPosition();
                    retVal.Axles[i].X = xCoords[0];
                    retVal.Axles[i].Y = yCoords[i];
                    // Each axle runs from the first to the last column centre; with whWide 3 it
                    // starts at 0.25 and is 0.5 wide.
                    retVal.Axles[i].Width = xCoords[whWide - 1] - xCoords[0];
                    // The bar is a third of the wheel height tall.
                    retVal.Axles[i].Height = retVal.wheelHeight / 3;
                }
                // The full-grid count becomes width × height, for example 12 for a 4 × 3 grid.
                wheels = retVal.templateHeight * retVal.templateWidth;
            }
            else
            {
                // An explicit count gets an empty axle array rather than null, so Axles.Length can
                // still be read by CompareTo.
                retVal.Axles = new AXPosition[0];
            }
            // If wheels exceeds width × height, the extra slots at the end stay null, because the
            // loop below only visits grid cells.
            retVal.Wheels = new WHPosition[wheels];

            // iter counts cells in row-major order across both loops.
            int iter = 0;
            for (int h = 0; h < whHeight; h++)
            {

                for (int w = 0; w < whWide; w++)
                {
                    // h * whWide + w equals iter's value before the increment, so exactly the
                    // first wheels cells are filled and the rest of the last row is left out.
                    // Example: 7 wheels on a 3 × 3 grid fill indices 0 to 6 and skip the last two
                    // cells.
                    if (iter++ < wheels)
                    {
                        retVal.Wheels[h * whWide + w] = new WHPosition();
                        // Names are P followed by the 1-based array index, the same scheme
                        // loadAllCustomTemplates uses for uniformly sized custom wheels.
                        retVal.Wheels[h * whWide + w].name = "P" + (h * whWide + w + 1).ToString();
                        retVal.Wheels[h * whWide + w].xCen = xCoords[w];
                        retVal.Wheels[h * whWide + w].yCen = yCoords[h];
                        // Repeats the template-wide size formula, so every wheel has the same size
                        // as wheelWidth and wheelHeight.
                        retVal.Wheels[h * whWide + w].Width = 4.0f / (5f * whWide) - ((whWide < 5f) ? ((5 - whWide) * 0.03f) : 0);
                        retVal.Wheels[h * whWide + w].Height = 4.0f / (5f * whHeight) - ((whHeight < 5f) ? ((5 - whHeight) * 0.03f) : 0);
                        // Codes use a stride of 8 per row regardless of width, which is what the
                        // count of leading codes below 8 in MatchTemplateFromArray relies on.
                        // Example: row 1, column 2 gets code 10. Rows keep distinct codes only
                        // while whWide is 8 or less.
                        retVal.Wheels[h * whWide + w].position = (h * 8) + w;
                        // Type is 1 when doBoxDrawing is set and 0 otherwise; the grid fallback in
                        // MatchTemplateFromArray always passes true.
                        retVal.Wheels[h * whWide + w].type = (doBoxDrawing) ? 1 : 0;
                    }

                }

            }
            // Returns a new object on every call; unlike the built-in layouts, generated grids are
            // not cached.
            return retVal;
        }
        #endregion

        #region Template comparators and helper methods
        /// <summary>
        /// Sort order for templates: ID 1 first, then ID 0, then the other IDs in ascending order.
        /// Ties fall back to fewer wheels, then fewer axles, then the first differing position
        /// code. The signature fits Comparison&lt;WHTemplate&gt; for List.Sort. Both templates and
        /// their Wheels and Axles arrays must be non-null.
        /// </summary>
        public static int CompareTo(WHTemplate t1, WHTemplate t2)
        {

            if (t1.templateID != t2.templateID)
            {
                // The ID 1 checks come before the ID 0 checks. Example: IDs 1 and 0 return -1, so
                // built-in layouts come before numeric grids.
                if (t1.templateID == 1)
                    return -1;
                if (t2.templateID == 1)
                    return 1;
                if (t1.templateID == 0)
                    return -1;
                if (t2.templateID == 0)
                    return 1;


                // Reached only when neither ID is 0 or 1; plain subtraction then sorts the
                // remaining IDs in ascending order, for example 2 before 5.
                return t1.templateID - t2.templateID;
            }

            // A template with fewer wheels sorts first; for example, 4 against 6 returns -2.
            if (t1.Wheels.Length != t2.Wheels.Length)
            {
                return t1.Wheels.Length - t2.Wheels.Length;
            }

            // Axle counts break ties, so a two-axle layout comes before a three-axle one with the
            // same wheel count.
            if (t1.Axles.Length != t2.Axles.Length)
            {
                return t1.Axles.Length - t2.Axles.Length;
            }

            // The wheel counts are equal at this point, so indexing t2 with t1's length stays in
            // range.
            for (int i = 0; i < t1.Wheels.Length; i++)
            {
                // The first differing code decides the order. Example: WH242 (0, 3, ...) against
                // WH44 (0, 1, ...) returns 2, placing WH44 first.
                if (t1.Wheels[i].position != t2.Wheels[i].position)
                {
                    return t1.Wheels[i].position - t2.Wheels[i].position;
                }
            }

            return 0;
        }

        /// <summary>
        /// Layout identity test: the ID, the graphical flag, the wheel count and each position code
        /// in array order must all agree. Names, sizes, coordinates and axles are not compared, and
        /// the same codes in a different order do not match.
        /// </summary>
        public static bool Matches(WHTemplate a, WHTemplate b)
        {
            // A null on either side gives false rather than throwing, unlike CompareTo.
            if (a == null || b == null)
                return false;
            if (a.templateID != b.templateID)
            {
                return false;
            }

            if (a.isGraphicalMode != b.isGraphicalMode)
            {
                return false;
            }

            if (a.Wheels.Length != b.Wheels.Length)
            {
                return false;
            }

            // Compares the codes index by index, so the first mismatch ends the check.
            for (int iter = 0; iter < a.Wheels.Length; iter++)
            {
                if (a.Wheels[iter].position != b.Wheels[iter].position)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Private variables
        /// <summary>
        /// Caches for the built-in template properties. Each is filled on the first read of its
        /// property and then shared for the life of the process.
        /// </summary>
        static WHTemplate iWH22 = null;
        static WHTemplate iWH24 = null;
        static WHTemplate iWH222 = null;

        static WHTemplate iWH244 = null;

        static WHTemplate iWH42 = null;
        static WHTemplate iWH44 = null;


        static WHTemplate iWH444 = null;

        static WHTemplate iWH242 = null;
        /// <summary>
        /// Last folder passed to Init; it stays empty when Instance created the singleton itself,
        /// because that path passes an empty string.
        /// </summary>
        public static string thePath="";

        #endregion




    }


}
