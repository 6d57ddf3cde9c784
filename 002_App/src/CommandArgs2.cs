// CommandArgs2 is the name some pages give to PointRecorder2, the record of points a page's
// import or data load hands on (ApplyMessage, TransformPoints, Record take it under that name).
global using CommandArgs2 = PointRecorder2;
